using UnityEngine;
using UnityEngine.UI;

//Contrôleur des interfaces des menus, permet de stocker les données
public class GlobalInterfaceController : MonoBehaviour
{
    //Panel de l'interface du matchmaking PC/WebGL
    public GameObject Panel_interface_PC_WebGL;
    public InterfaceMenuController_PC contr_PC;

    //Panel de l'interface du matchmaking Android
    public GameObject Panel_interface_Android;
    public InterfaceMenuController_Android contr_Android;

    //Panel du l'interface courante
    GameObject Current_panel;

    //Controleur du l'interface courante
    public InterfaceMenuController current_interface_controller;

    const string scene_login_PC_WebGL = "login";
    const string scene_login_Android = "Login_Android";
    // Use this for initialization
    private void Awake()

    {
        Panel_interface_PC_WebGL.SetActive(true);
        Panel_interface_Android.SetActive(false);
        GetComponent<CanvasScaler>().matchWidthOrHeight = 1.0f;
        Current_panel = Panel_interface_PC_WebGL;
        current_interface_controller = contr_PC;
    }
    void Start()
    {
    }

    void Update()
    {
        // Ctrl and Alt held together toggle the current menu panel and the profile display. Update
        // reads Event.current, so this depends on an event being present when it runs.
        if (Event.current.modifiers==(EventModifiers.Control | EventModifiers.Alt))
        {
            if (Current_panel.activeSelf)
            {
                Current_panel.SetActive(false);
                Profil_avatar.display = false;
            }
            else
            {
                Current_panel.SetActive(true);
                Profil_avatar.display = true;
            }
        }
    }

    //Permet aux controllers de retourner au menu le nom de la scène de login selon sa nature
    public string get_nom_scene_login()
    {
        // Runs Awake again when the controller is not set yet, so the PC controller is selected
        // before the type check.
        if(current_interface_controller==null)
        {
            Awake();
        }
        // Only the PC controller maps to the PC/WebGL login scene; any other controller gets the
        // Android one.
        if(current_interface_controller.GetType().Equals(typeof(InterfaceMenuController_PC)))
        {
            return scene_login_PC_WebGL;
        }
        return scene_login_Android;
    }
}
