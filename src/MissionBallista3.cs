/*
 * Mission logic that waits for the first tick on which the main agent exists. It then spawns
 * ballista prefabs among the player team's active agents, one for every CoefBallistas agents and
 * at most MaxBallistas, and does nothing on later ticks.
 */
using System;
using TaleWorlds.Engine;
using TaleWorlds.MountAndBlade;

namespace XmlTestObject
{
    public class MissionBallista3 : MissionLogic
    {
        ConfigParam config;
        bool placed;

        public MissionBallista3(ConfigParam config) { this.config = config; }

        public override void OnMissionTick(float dt)
        {
            // Une fois les troupes déployées : une ballista par groupe de CoefBallistas
            if (placed || Mission.MainAgent == null) { return; }
            placed = true;
            var agents = Mission.PlayerTeam.ActiveAgents;
            // With 12 agents, coef 5 and max 4, 12 / 5 = 2 and min(4, 2) = 2, so ballistas appear
            // at the frames of agents 0 and 5.
            int count = Math.Min(config.MaxBallistas, agents.Count / config.CoefBallistas);
            for (int i = 0; i < count; i++) { GameEntity.Instantiate(Mission.Scene, "props_siege_ballista3", agents[i * config.CoefBallistas].Frame); }
            if (config.DebugOutput) { LogHelper.WriteToFile(count + " ballistas", "OnMissionTick", "*"); }
        }
    }
}
