/*
 * Runs the startup update screen. Init hands OnCheckingHandler to the shared
 * UpdateConfigurationChecking and initialises it. Each Show marks the check as loading and starts
 * it, feeding progress to the loading bar. A failed check loads the menu and queues an error
 * message popup. A successful check loads the config and asks the model whether the server is
 * alive. If it is, the screen calls LevelManager.DownsAllLevels, drives the bar with its progress
 * and loads the menu one second after that call completes; if not, nothing further happens.
 */
using UnityEngine;

public class UpdateView : ScreenView
{
    private UpdateConfigurationChecking updateConfiguration;
    public LoadingBar Loading;
    public CheckingView Checking;

    const float TIME_TO_BACK_MENU = 1f;

    public override void Init()
    {
        base.Init();
        updateConfiguration = UpdateConfigurationChecking.Instance;
        // Plain assignment replaces any earlier handler on the shared checker.
        updateConfiguration.OnCheckingHandler = OnCheckingHandler;
        updateConfiguration.Init();
    }

    protected override void ActiveEvent()
    {
        base.ActiveEvent();

    }

    protected override void DeactiveEvent()
    {
        base.DeactiveEvent();

    }

    void OnCheckingHandler(bool complete)
    {
        Checking.Type = complete ? CheckType.Complete : CheckType.Error;
        if (!complete)
        {
            ScreenManager.Instance.LoadScreen(ScreenName.Menu);
            popupManager.ShowPopup(PopupName.MessagePopup, new System.Collections.Hashtable()
            {
                {MessagePopup.CONTENT_KEY, "Update data error!!!"},
            });
            return;
        }
        else
        {
            Model.Instance.LoadConfig();
            model.CheckServerAlive((alive) =>
            {
                if (alive)
                {
                    LevelManager.Instance.DownsAllLevels((downComplete) =>
                    {
                        Timer.RunDelay(() =>
                        {
                            ScreenManager.Instance.LoadScreen(ScreenName.Menu);
                        }, TIME_TO_BACK_MENU);
                    }, percent =>
                    {
                        Loading.Percent = percent;
                    });
                }
            });
        }
    }

    public override void Show()
    {
        base.Show();
        Checking.Type = CheckType.Loading;
        updateConfiguration.CheckingUpdate((percent) =>
        {
            Loading.Percent = percent;
        });
    }

    public override void Hide()
    {
        base.Hide();
    }
}
