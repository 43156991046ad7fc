/// <summary>
/// A popup that keeps BasePopup's show, hide and close behaviour unchanged.
/// </summary>
public class TutorialPopup : BasePopup
{
	protected override void OnInit()
	{
		base.OnInit();
	}
}
