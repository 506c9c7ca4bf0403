/// <summary>
/// Scene objects that can be removed and put back as a group.
/// </summary>
[System.Serializable]
public class RemovableGroup : GlobalSpellGroup {
}
