/*
 * Task that opens the campaign menu panel on start and completes immediately.
 */
using zaltanix.taskmanager;

public class TaskCallFunction : Task {

    public CampaingMenu menuCampaign;
    protected override void DoStart()
    {
        menuCampaign.OpenPanel();
        Complete();
    }
}
