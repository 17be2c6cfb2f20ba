// Plain stand-in for the game's engine: what the module calls, and a launcher doing the game's part.
using System.Reflection;
using System.Xml.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.ObjectSystem;

namespace TaleWorlds.Library
{
    public static class BasePath { public static string Name = Environment.CurrentDirectory + "/"; }
    /// <summary>
    /// Holds only two floats here, while the game's MatrixFrame holds a rotation and an origin.
    /// </summary>
    public record struct MatrixFrame(float X, float Y);
}
namespace TaleWorlds.ObjectSystem { public class MBObjectBase { public string StringId; } }
namespace TaleWorlds.Core
{
    public interface IGameStarter { }
    public class Game { public object GameType; }
    public class SkillObject : MBObjectBase { public static SkillObject[] All = { new() { StringId = "Engineering" } }; }
}
namespace TaleWorlds.CampaignSystem
{
    public class Campaign { }
    public class CampaignGameStarter : IGameStarter { }
    public class Hero { public static Hero MainHero = new(); public Dictionary<SkillObject, int> Skills = new(); public int GetSkillValue(SkillObject skill) => Skills[skill]; }
}
namespace TaleWorlds.Engine
{
    public record Scene(string Name) { public List<(string Prefab, MatrixFrame Frame)> Entities = new(); public string GetName() => Name; }
    /// <summary>
    /// Only records the prefab name and frame in the scene's list; unlike the game engine, it
    /// builds and returns no entity.
    /// </summary>
    public class GameEntity { public static void Instantiate(Scene scene, string prefabName, MatrixFrame frame) => scene.Entities.Add((prefabName, frame)); }
}
namespace TaleWorlds.MountAndBlade.View { class MissionView { } }
namespace TaleWorlds.MountAndBlade
{
    public class MBSubModuleBase
    {
        protected internal virtual void OnSubModuleLoad() { }
        protected internal virtual void OnGameStart(Game game, IGameStarter gameStarter) { }
        public virtual void OnMissionBehaviourInitialize(Mission mission) { }
    }
    public class MissionBehaviour { public Mission Mission; public virtual void OnMissionTick(float dt) { } }
    public class MissionLogic : MissionBehaviour { }
    public record Agent(MatrixFrame Frame);
    public class Team { public List<Agent> ActiveAgents = new(); }
    public class Mission
    {
        public enum MissionCombatType { Combat, ArenaCombat, NoCombat }
        public Scene Scene; public MissionCombatType CombatType; public Team PlayerTeam = new(); public Agent MainAgent;
        public List<MissionBehaviour> Behaviours = new();
        public void AddMissionBehaviour(MissionBehaviour behaviour) { behaviour.Mission = this; Behaviours.Add(behaviour); }
    }

    public static class Launcher
    {
        static void Main(string[] args)
        {
            string dir = BasePath.Name + "Modules/" + args[0] + "/";
            string Value(string name) => XElement.Load(dir + "SubModule.xml").Descendants(name).First().Attribute("value").Value;
            var module = (MBSubModuleBase)Assembly.LoadFrom(dir + "bin/Win64_Shipping_Client/" + Value("DLLName")).CreateInstance(Value("SubModuleClassType"));
            Directory.CreateDirectory(BasePath.Name + "Modules/Native/Prefabs");
            module.OnSubModuleLoad();
            Mission mission = Play(module, args[1], Enum.Parse<Mission.MissionCombatType>(args[2]), int.Parse(args[3]), int.Parse(args[4]));
            mission.Behaviours.ForEach(Console.WriteLine);
            mission.Scene.Entities.ForEach(entity => Console.WriteLine(entity));
        }

        public static Mission Play(MBSubModuleBase module, string scene, Mission.MissionCombatType combatType, int troops, int engineering)
        {
            Hero.MainHero.Skills[SkillObject.All[0]] = engineering;
            module.OnGameStart(new Game { GameType = new Campaign() }, new CampaignGameStarter());
            var mission = new Mission { Scene = new Scene(scene), CombatType = combatType };
            module.OnMissionBehaviourInitialize(mission);
            for (int i = 0; i < troops; i++) { mission.PlayerTeam.ActiveAgents.Add(new Agent(new(i % 10, i / 10))); }
            mission.MainAgent = mission.PlayerTeam.ActiveAgents.FirstOrDefault();
            // Ticks each behaviour once with dt 0.1, whereas the game calls OnMissionTick every
            // frame.
            mission.Behaviours.ForEach(behaviour => behaviour.OnMissionTick(0.1f));
            return mission;
        }
    }
}
