using RenmeTra.Bizlogic.Core.Contracts;

namespace AlvorioTBTool.Bizlogic
{
    public static class ProjectFileInfoExtensions
    {
        /// <summary>
        /// Sets the state of one step of the project's workflow menu (table StepMenuState):
        /// done = whether the step counts as finished; onlyIfListed = leave the menu alone when the
        /// step is not in it, otherwise add the step.
        /// </summary>
        public static void UpdateStepMenuState(this IProjectFileInfo projectFileInfo, string naviName, bool done, bool onlyIfListed)
        {
            projectFileInfo.GetStepMenuState();
            string state = done ? "1" : "0";
            if (projectFileInfo.ExecuteToInt("select count(*) from StepMenuState where NaviName=@NaviName", new { NaviName = naviName }) > 0)
            {
                projectFileInfo.ExecuteNonQuery("update StepMenuState set NaviState=@NaviState where NaviName=@NaviName", new { NaviState = state, NaviName = naviName });
            }
            else if (!onlyIfListed)
            {
                projectFileInfo.ExecuteNonQuery("insert into StepMenuState(NaviName, NaviState) values(@NaviName, @NaviState)", new { NaviName = naviName, NaviState = state });
            }
        }
    }
}
