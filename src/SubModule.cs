/*
 * Loads mod settings from an XML file when the module loads, clamps the numeric ones and installs
 * a ballista prefab into the Native module. When a mission is set up, the `config` field is read
 * again. Arena scenes are skipped. For combat missions, the main hero's Engineering skill may be
 * checked first, and then a `MissionBallista3` behaviour is added that receives that same
 * `config`. If loading fails, a default config with debug output on is used instead.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View;
using TaleWorlds.CampaignSystem;
using TaleWorlds.ObjectSystem;

namespace XmlTestObject
{
    public class SubModule : MBSubModuleBase
    {
        ConfigParam config;

        protected override void OnSubModuleLoad()
        {
            try
            {
                LogHelper.WriteToFile("Reading Xml params dir:" + BasePath.Name + "Modules/XmlTestObject/Log/", "XmlTestObject set start", BasePath.Name + "Modules/XmlTestObject/Log/");

                // Lecture du fichier xml
                XmlSerializer configSerializer = new XmlSerializer(typeof(ConfigParam));
                using StreamReader sr = new StreamReader(BasePath.Name + "Modules/XmlTestObject/config.xml");
                // A missing or malformed file throws here, so the clamping below never runs and
                // the catch block takes over.
                this.config = (ConfigParam)configSerializer.Deserialize(sr);
                sr.Close();

                if (config.DebugOutput) { LogHelper.WriteToFile("XmlTestObject start", "Fin lecture ", "*"); }

                // Control config Limites
                // Values outside 3..10 are pulled to the nearest bound, e.g. 15 becomes 10 and -2
                // becomes 3.
                config.CoefBallistas = Math.Max(3, Math.Min(10, config.CoefBallistas));

                // An out-of-range value is pulled to the nearest bound; for example, 0 becomes 1.
                config.SkillValue = Math.Max(1, Math.Min(998, config.SkillValue)); // plus de chance de louper la ballista à 1000

                // For example, a configured 20 becomes 12 and 0 becomes 1.
                config.MaxBallistas = Math.Max(1, Math.Min(12, config.MaxBallistas));

                // Installation du préfab ballista3 original pour que les règles des échelles restent
                string sourceFilePath = BasePath.Name + "Modules/XmlTestObject/ModuleData/Prefab.xml";
                string destFilePath = BasePath.Name + "Modules/Native/Prefabs/props_siege_ballista3.xml";
                // The success message is logged only when this call returns true.
                if (CopyFile.CopyIfNonExist(sourceFilePath, destFilePath))
                {
                    LogHelper.WriteToFile("Installation Préfab ok", "OnGameStart", "*");
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteToFile(ex.Message, "General opening error", "*");
                // A config that was already read is kept with its values. A new default object is
                // created only when reading never completed.
                if (config == null) { config = new ConfigParam(); }
                config.DebugOutput = true;
            }

        }

        protected override void OnGameStart(Game game, IGameStarter gameStarter)
        {
            if (game.GameType is Campaign)
            {
                var campaignStarter = (CampaignGameStarter)gameStarter;
            }
        }

        public override void OnMissionBehaviourInitialize(Mission mission)
        {
            // The scene name is lowercased first, so the "arena" match ignores case.
            if (mission.Scene.GetName().ToLower().Contains("arena"))
            {
                // Tournois
                LogHelper.WriteToFile("Ballista not started : " + mission.Scene.GetName(), "OnMissionBehaviourInitialize", "*");
                return;
            }

            if (mission.CombatType == Mission.MissionCombatType.Combat)
            {
                // engineering
                bool start = true;
                if (config.Engineering)
                {
                    int skillVal = 0;
                    foreach (SkillObject skillObject in SkillObject.All)
                    {
                        // If no skill has this id, `skillVal` stays 0. Once clamping has run,
                        // `SkillValue` is at least 1, so a missing skill keeps the ballista off.
                        if (skillObject.StringId == "Engineering") { skillVal = Hero.MainHero.GetSkillValue(skillObject); break; }
                    }
                    // For example, a skill of 150 against a `SkillValue` of 100 gives true, while
                    // 80 gives false.
                    start = (skillVal >= config.SkillValue);
                }

                if (start)
                {
                    if (config.DebugOutput) { LogHelper.WriteToFile($"Start Ballista mod Enjoy !! {mission.CombatType}", "OnMissionBehaviourInitialize", "*"); }
                    mission.AddMissionBehaviour(new MissionBallista3(config));
                }
            }
            else
            {
                // Non-combat missions never get the behaviour. They are only logged when debug
                // output is on.
                if (config.DebugOutput) { LogHelper.WriteToFile($"Ballista not started : {mission.CombatType}", "OnMissionBehaviourInitialize", "*"); }
            }

        }

    }
}
