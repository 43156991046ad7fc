/// <summary>
/// No behaviour beyond BasePopup; its layout comes from its prefab.
/// </summary>
public class LoadingPopup : BasePopup
{
}
