/*
 * Settings with defaults; the ballista logic reads DebugOutput, CoefBallistas and MaxBallistas.
 */
namespace XmlTestObject
{
    public class ConfigParam
    {
        public bool DebugOutput;
        public bool Engineering = true;
        public int SkillValue = 50;
        public int CoefBallistas = 5;
        public int MaxBallistas = 4;
    }
}
