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
        bool android = Application.platform == RuntimePlatform.Android;
        Panel_interface_PC_WebGL.SetActive(!android);
        Panel_interface_Android.SetActive(android);
        GetComponent<CanvasScaler>().matchWidthOrHeight = 1.0f;
        Current_panel = android ? Panel_interface_Android : Panel_interface_PC_WebGL;
        current_interface_controller = android ? (InterfaceMenuController)contr_Android : contr_PC;
    }
    void Start()
    {
    }

    void OnGUI()
    {
        // Ctrl and Alt held together with a key down toggle the current menu panel and the
        // profile display.
        if (Event.current.type == EventType.KeyDown && Event.current.modifiers==(EventModifiers.Control | EventModifiers.Alt))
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
        // Runs Awake again when the controller is not set yet, so the interface is selected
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
