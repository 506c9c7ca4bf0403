/*
 * Seat controller for personal mounts: on Start it resolves the mount template's name from the
 * shared owner list, then saves the mount's pose for the current scene in monoplayer mode or
 * otherwise sends its last state to the server.
 */
using UnityEngine;

public class VehiculePersoSeatController : VehiculeSeatController {
    
    public override void Start()
    {
        base.Start();
        this.nom_type_vehicule = SpellController.liste_spells_owners.get_nom_spellModele_monture(this.vehicule);
        this.set_vehicule_est_un_vaisseau();
        if (StaticSwitches.mode_monoplayer)
        {
            Position_spell pos_spell = new Position_spell(this.vehicule.transform.position, this.vehicule.transform.rotation);
            spell_ctrlr.enregistrer_pos_spellMonture_local(this.vehicule, pos_spell);
        }
        else
        {
            SendNetworkLastVehiculeState();
        }
    }
    public override void OnSeat()
    {
        base.OnSeat_vehiculeperso(true);
    }

    public override void OffSeat()
    {
        base.OffSeat();
    }
}
