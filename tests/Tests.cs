/*
 * xUnit tests that run the module's SubModule through the stub Launcher in a fresh temporary game
 * folder. They check ballista counts and positions, prefab copying, error logging, and when the
 * mission logic is added. The Play helper writes a config.xml body and a source prefab, loads the
 * module, then plays one mission.
 */
using System.IO;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using Xunit;

public class Tests
{
    static Mission Play(string config, int troops = 12, string scene = "a", int type = 0, int skill = 998)
    {
        // Each call gets a new temp folder, made both the current directory and BasePath.Name, so
        // runs stay apart and the relative paths below land in it.
        Directory.SetCurrentDirectory(BasePath.Name = Directory.CreateTempSubdirectory().FullName + "/");
        Directory.CreateDirectory("Modules/Native/Prefabs");
        Directory.CreateDirectory("Modules/XmlTestObject/ModuleData");
        File.WriteAllText("Modules/XmlTestObject/ModuleData/Prefab.xml", "new");
        File.WriteAllText("Modules/XmlTestObject/config.xml", $"<ConfigParam>{config}</ConfigParam>");
        MBSubModuleBase module = new XmlTestObject.SubModule();
        module.OnSubModuleLoad();
        return Launcher.Play(module, scene, (Mission.MissionCombatType)type, troops, skill);
    }

    [Theory, InlineData(1, 5, 12, 4), InlineData(15, 0, 14, 1), InlineData(3, 20, 40, 12)]
    public void Load(int coef, int max, int troops, int count)
    {
        Assert.Equal(count, Play($"<CoefBallistas>{coef}</CoefBallistas><MaxBallistas>{max}</MaxBallistas>", troops).Scene.Entities.Count);
        // After the source changes and the module loads again, the earlier copy must still read
        // "new".
        File.WriteAllText("Modules/XmlTestObject/ModuleData/Prefab.xml", "changed");
        ((MBSubModuleBase)new XmlTestObject.SubModule()).OnSubModuleLoad();
        Assert.Equal("new", File.ReadAllText("Modules/Native/Prefabs/props_siege_ballista3.xml"));
    }

    [Fact]
    public void LoadFailure()
    {
        // The log must hold the opening error and, after it, a line reporting 4 ballistas for 23
        // troops.
        Play("<", 23);
        Assert.Matches("General opening error(.|\n)*4 ballistas", File.ReadAllText("Modules/XmlTestObject/Log/log.txt"));
    }

    // type 0 : Combat, 2 : NoCombat ; SkillValue 1500 ramené à 998
    [Theory, InlineData("Arena_a", 0, 998, 0), InlineData("a", 2, 998, 0), InlineData("a", 0, 998, 1), InlineData("a", 0, 997, 0)]
    public void MissionStart(string scene, int type, int skill, int started)
    {
        // Only the third case expects a behaviour: a scene name not starting with Arena_, Combat
        // type and skill 998; skill 997 expects none.
        Assert.Equal(started, Play("<SkillValue>1500</SkillValue>", 23, scene, type, skill).Behaviours.Count);
    }

    [Fact]
    public void Ballistas()
    {
        Mission mission = Play("");
        // Play already ticked once, giving 12 / 5 = 2 ballistas, so this extra tick must add none.
        mission.Behaviours[0].OnMissionTick(0.1f);
        Assert.Equal(2, mission.Scene.Entities.Count);
        // The second ballista sits on agent 5, whose frame from Launcher.Play is (5 % 10, 5 / 10)
        // = (5, 0).
        Assert.Equal(new MatrixFrame(5, 0), mission.Scene.Entities[1].Frame);
    }
}
