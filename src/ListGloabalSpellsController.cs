/*
 * Builds the lists of actions shown in a menu panel and turns a clicked entry into the matching
 * action. One list holds the global spell groups of ItemsSpellsController. One holds the removable
 * groups of the scene's RemovablesController. One holds the special actions. One holds the player
 * shuttles found in the scene. init_listes_spells_scene must run first: it builds the lists, shows
 * the global spells and rebuilds the shuttle list. next_list then cycles the list on screen.
 * activer_spell sends a button name to the handler of whichever list is shown. Shuttle destroy
 * requests and the special action go through components of the object tagged "ntwkCtrl", which
 * Start finds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of a displayed list. nom is both the button label and the key activer_spell receives
/// back. est_fugace is passed to the button's init. GO and param_1_int are set only for shuttle
/// entries, holding the shuttle object and its owner code.
/// </summary>
public class Nom_GlobalSpell
{
    public string nom;
    public bool est_fugace;
    public GameObject GO;
    public int param_1_int;

    /// <summary>
    /// Used for every entry except the shuttles of players, so GO stays null and param_1_int stays
    /// 0.
    /// </summary>
    public Nom_GlobalSpell(string nm, bool fg)
    {
        nom = nm;
        est_fugace = fg;
    }
    public Nom_GlobalSpell(string nm, bool fg, GameObject GO, int param_1)
    {
        nom = nm;
        est_fugace = fg;
        this.GO = GO;
        param_1_int = param_1;
    }
}
public class Shuttle_GO
{
    public GameObject shuttle;
    public string owner_name;
    public int id_owner;
    public Shuttle_GO(GameObject shuttle, string owner_name, int id_owner)
    {
        this.shuttle = shuttle;
        this.owner_name = owner_name;
        this.id_owner = id_owner;
    }
    /// <summary>
    /// Comparison used by List.Sort in init_liste_vaisseaux. It orders by owner_name alone, so for
    /// owners B and A the shuttle of A comes first.
    /// </summary>
    public static int CompareShuttle_GO(Shuttle_GO x, Shuttle_GO y)
    {
        return x.owner_name.CompareTo(y.owner_name);
    }
}
public class ListGloabalSpellsController : MonoBehaviour {

    public ItemsSpellsController global_spells_ctrlr;
    RemovablesController removables_ctrlr;
    public Text title_list;
    public GameObject scrollbar;
    public GameObject panel_choix_listes;
    public GameObject bouton_template;
    /// <summary>
    /// Buttons instantiated for the list on screen; afficher_liste destroys them and builds a new
    /// set each time.
    /// </summary>
    private List<GameObject> liste_bts = new List<GameObject>();

    const string nom_liste_noms_global_spells = "Global Spells";
    List<Nom_GlobalSpell> liste_noms_global_spells;
    const string nom_liste_noms_removables_scene = "Removables";
    List<Nom_GlobalSpell> liste_noms_removables_scene;
    const string nom_liste_noms_actionsspeciales_scene = "Special Actions";
    List<Nom_GlobalSpell> liste_noms_actionsspeciales_scene;
    const string actionsspeciale_allOBE = "Global OBE";
    const string nom_liste_vaisseaux = "Destroy Perso Shuttles";
    List<Nom_GlobalSpell> liste_noms_vaisseaux;
    const string liste_noms_vaisseaux_destroyall = "Destroy All";

    /// <summary>
    /// Always refers to one of the four lists. next_list, activer_spell and reinit_panel_vaisseaux
    /// compare it by reference to know which list is shown.
    /// </summary>
    List<Nom_GlobalSpell> liste_noms_courante;

    string nom_liste_courante;

    /// <summary>
    /// Guards the one-time build in init_listes_spells_scene. reinitialiser clears it so the next
    /// call builds all lists again.
    /// </summary>
    bool initialise = false;

    GameObject ntwkctrlr;

	void Awake () {
	}
    void Start ()
    {
        // Found by tag in Start; the special action and the shuttle destroy requests both read
        // components from this object.
        ntwkctrlr = GameObject.FindGameObjectWithTag("ntwkCtrl");
    }

    /// <summary>
    /// Builds the name lists and the first display only once, until reinitialiser is called; the
    /// shuttle list is refreshed on every call.
    /// </summary>
    public void init_listes_spells_scene()
    {
        if (!initialise)
        {
            // Hidden by default and shown again only once a removables controller is found, so the
            // list switch is offered only when the scene has removables.
            panel_choix_listes.SetActive(false);
            liste_noms_global_spells = new List<Nom_GlobalSpell>();
            foreach (GlobalSpellGroup g in global_spells_ctrlr.liste_groupspells_items.liste_groupspells)
            {
                liste_noms_global_spells.Add(new Nom_GlobalSpell(g.nom, g.est_fugace));
            }

            // Reset so that a list from an earlier build does not survive when the scene has no
            // removables controller.
            liste_noms_removables_scene = null;
            GameObject removablectrlrgo = GameObject.FindGameObjectWithTag("Removables_ctrlr");
            if (removablectrlrgo)
            {
                removables_ctrlr = removablectrlrgo.GetComponent<RemovablesController>();
            }
            if (removables_ctrlr != null)
            {
                liste_noms_removables_scene = new List<Nom_GlobalSpell>();
                foreach (RemovableGroup r in removables_ctrlr.removable_groups)
                {
                    liste_noms_removables_scene.Add(new Nom_GlobalSpell(r.nom, r.est_fugace));
                }
                panel_choix_listes.SetActive(true);
            }

            liste_noms_actionsspeciales_scene = new List<Nom_GlobalSpell>();
            liste_noms_actionsspeciales_scene.Add(new Nom_GlobalSpell(actionsspeciale_allOBE, false));

            liste_noms_vaisseaux = new List<Nom_GlobalSpell>();


            // After each build the global spells are the list on screen.
            liste_noms_courante = liste_noms_global_spells;

            nom_liste_courante = nom_liste_noms_global_spells;

            afficher_liste();
            initialise = true;
        }
        // Outside the guard so shuttles spawned or destroyed since the last call are picked up
        // each time the panel is set up.
        init_liste_vaisseaux();

    }
    void init_liste_vaisseaux()
    {
        // Emptied in place, so the list on screen stays this same instance.
        liste_noms_vaisseaux.Clear();
        liste_noms_vaisseaux.Add(new Nom_GlobalSpell(liste_noms_vaisseaux_destroyall, true));
        GameObject[] liste_navettes = GameObject.FindGameObjectsWithTag("myVehicule");
        List<Shuttle_GO> liste_shuttle_go = new List<Shuttle_GO>();
        foreach(GameObject g in liste_navettes)
        { 
            // Only vehicles named "151" or "151_1" that carry an MA_SpellOwner with a nonzero
            // owner code become entries.
            if(g.name.Equals("151")||g.name.Equals("151_1"))
            {
                MA_SpellOwner so = g.GetComponent<MA_SpellOwner>();
                if(so != null && so.ownerCode != 0)
                {
                    Shuttle_GO shuttle = new Shuttle_GO(g, so.ownerName, so.ownerCode);
                    liste_shuttle_go.Add(shuttle);
                }
            }
        }
        // The "Destroy All" entry was added before sorting, so it stays first. For owners B and A
        // the list reads "Destroy All", "A´s Shuttle", "B´s Shuttle".
        liste_shuttle_go.Sort(Shuttle_GO.CompareShuttle_GO);
        foreach (Shuttle_GO s in liste_shuttle_go)
        {
            liste_noms_vaisseaux.Add(new Nom_GlobalSpell(s.owner_name + "´s Shuttle", true, s.shuttle, s.id_owner));
        }
    }
    public void reinitialiser()
    {
        initialise = false;
    }

    /// <summary>
    /// Cycles global spells, removables, special actions, shuttles, then back to global spells; any
    /// other state also falls back to global spells.
    /// </summary>
    public void next_list()
    {
        if(liste_noms_courante == liste_noms_global_spells)
        {
            nom_liste_courante = nom_liste_noms_removables_scene;
            liste_noms_courante = liste_noms_removables_scene;
        }
        else if (liste_noms_courante == liste_noms_removables_scene)
        {
            liste_noms_courante = liste_noms_actionsspeciales_scene;
            nom_liste_courante = nom_liste_noms_actionsspeciales_scene;
        }
        else if (liste_noms_courante == liste_noms_actionsspeciales_scene)
        {
            // Rebuilt just before showing, so the entries match the shuttles present now.
            init_liste_vaisseaux();
            liste_noms_courante = liste_noms_vaisseaux;
            nom_liste_courante = nom_liste_vaisseaux;
        }
        else
        {
            liste_noms_courante = liste_noms_global_spells;
            nom_liste_courante = nom_liste_noms_global_spells;
        }

        afficher_liste();
    }
    void afficher_liste()
    {
        title_list.text = nom_liste_courante;
         // Above 24 entries the scrollbar is shown; with exactly 24 it stays hidden.
         if (liste_noms_courante.Count>24)
            {
                scrollbar.SetActive(true);
            }
            else
            {
                scrollbar.SetActive(false);
            }
        foreach (GameObject g in liste_bts)
        {
            // Destroyed immediately so the old buttons are gone from the shared parent before the
            // new ones are created.
            DestroyImmediate(g);
        }   
        liste_bts = new List<GameObject>();
        foreach (Nom_GlobalSpell g in liste_noms_courante)
        {
            // Each button is a clone placed under the template's own parent, then activated and
            // given its label and fugace flag.
            GameObject bouton = Instantiate(bouton_template, bouton_template.transform.parent);
            bouton.SetActive(true);
            bouton.GetComponent<ButtonGlobalSpellController>().init(g.nom, g.est_fugace);
            liste_bts.Add(bouton);
        }

    }

    /// <summary>
    /// Returns the first shown button whose controller name equals nom, or null when none matches.
    /// </summary>
    public GameObject get_button_in_list(string nom)
    {
        foreach (GameObject g in liste_bts)
        {
            ButtonGlobalSpellController bgsc = g.GetComponent<ButtonGlobalSpellController>();
            if ( bgsc != null&&bgsc.nom.Equals(nom))
            {
                return g;
            }
        }
        return null;
    }
    /// <summary>
    /// Routes by which list is on screen, so the same name is read as a spell, a removable, a
    /// special action or a shuttle label.
    /// </summary>
    public void activer_spell(string nom)
    {
        if(liste_noms_courante == liste_noms_global_spells)
        {
            global_spells_ctrlr.activer_spell(nom);
        }
        else if(liste_noms_courante == liste_noms_removables_scene)
        {
            removables_ctrlr.activer_removable(nom);
        }
        else if (liste_noms_courante == liste_noms_actionsspeciales_scene)
        {
            activer_action_speciale(nom);
        }
        else if (liste_noms_courante == liste_noms_vaisseaux)
        {
            detruire_vaisseau_perso(nom);
            
        }

    }
    void activer_action_speciale(string nom)
    {
        // Special actions are only sent in multiplayer mode; in monoplayer a click does nothing.
        if (!StaticSwitches.mode_monoplayer)
        {
            switch (nom)
            {
                case actionsspeciale_allOBE:
                    obe obe_ctrlr = ntwkctrlr.GetComponent<obe>();
                    GameObject button = get_button_in_list(nom);
                    // The button's current is_on state picks the request: a button that is on
                    // sends false, one that is off sends true.
                    if (button.GetComponent<ButtonGlobalSpellController>().is_on)
                    {
                        obe_ctrlr.SendOBEforall(false);
                    }
                    else
                    {
                        obe_ctrlr.SendOBEforall(true);
                    }
                    break;
            }
        }
    }

    void detruire_vaisseau_perso(string nom)
    {
        SpellController spell_ctrlr = ntwkctrlr.GetComponent<SpellController>();
        // "Destroy All" sends one request for each of the two shuttle names with owner code 0 and
        // the last flag true.
        if (nom.Equals(liste_noms_vaisseaux_destroyall))
        {
            spell_ctrlr.SendDestroyForceSpellPerso(0, "151", true);
            spell_ctrlr.SendDestroyForceSpellPerso(0, "151_1", true);
        }
        else
        {
            // Entries are matched by label, so the first shuttle with that label is the one
            // requested.
            foreach (Nom_GlobalSpell nomg in liste_noms_vaisseaux)
            {
                if (nomg.nom.Equals(nom))
                {
                    // A shuttle already gone from the scene needs no request.
                    if (nomg.GO)
                        spell_ctrlr.SendDestroyForceSpellPerso(nomg.param_1_int, nomg.GO.name, false);
                    break;
                }
            }
        }
        // The list is refreshed after a delay rather than at once, so the destroyed shuttle has
        // time to leave the scene.
        StartCoroutine(reinit_panel_vaisseaux());
    }
    IEnumerator reinit_panel_vaisseaux()
    {
        // Waits 3 seconds before rescanning the scene for shuttles.
        yield return new WaitForSeconds(3.0f);
        init_liste_vaisseaux();
        // Redrawn only while the shuttle list is still the one on screen.
        if (liste_noms_courante == liste_noms_vaisseaux)
        {
            afficher_liste();
        }
    }
}
