/*
 * Shows the local player's profile picture and avatar name when the panel starts. The picture is
 * fetched through the ProfileController found two levels up, and afficher_photo_profil lets other
 * code swap in another player's picture and name.
 */
using UnityEngine;
using UnityEngine.UI;
public class PicturePlayersController : MonoBehaviour {


    public GameObject image_profil;
    public Text txt_player_name;
	// Use this for initialization
	void Start () {

        // The controller is looked up as a sibling named "InterfaceController" under the
        // grandparent of this panel.
        GameObject interface_controller = transform.parent.parent.Find("InterfaceController").gameObject;

        if (interface_controller != null)
        {
            ProfileController profile_ctrlr = interface_controller.GetComponent<ProfileController>();
            profile_ctrlr.download_photo_localPlayer(image_profil);
            txt_player_name.text = StaticSwitches.avatarName;

        }
    }
	
	// Update is called once per frame
	void Update () {
        
	}

    public void afficher_photo_profil(Sprite image,string nom)
    {
        image_profil.GetComponent<Image>().sprite = image;
        txt_player_name.text = nom;
    }
   
}
