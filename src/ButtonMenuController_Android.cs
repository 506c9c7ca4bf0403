/// <summary>
/// A menu button of the Android interface: drawn as on PC, its click goes to the Android menu.
/// </summary>
public class ButtonMenuController_Android : ButtonMenuController {

	public InterfaceMenuController_Android menu_controller_Android;

	public void Button_Click_Android () {
		Button_menu bt = get_My_Button_menu ();
		bt.SetIsOn (!bt.IsOn);
		Update_Button_screen ();
		menu_controller_Android.ButtonClicked (bt.Name);
	}
}
