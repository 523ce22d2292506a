/*
 * Each test writes nucleus.ini at IniPath, or leaves it absent, before first reading
 * VALNODEXConfigManager.Instance, then checks the parsed fields. Comment lines are skipped, spaces
 * around '=' are tolerated, and enum values are matched by name. SpawnInfos holds a mode letter
 * and two indices separated by underscores. With no file, the defaults are written out and used,
 * and a malformed spawn line falls back to point mode at index zero.
 */
using System.IO;
using PrideRel;
using Xunit;

namespace Valnodex.Tests
{
    // The start-up settings from nucleus.ini, or the default file written.
    public class ConfigTests : EngineTest
    {
        [Fact]
        public void ReadsTheSettingsOfNucleusIni()
        {
            File.WriteAllLines(IniPath, new[]
            {
                "// a commented line: ActorType=FirstPerson",
                "ActorType=ThirdPerson",
                "ViewerType = Vive",
                "AccountType=Supervisor",
                "StartWithVoIP=false",
                "SpawnInfos=R_1_3",
            });

            VALNODEXConfigManager config = VALNODEXConfigManager.Instance;

            Assert.Equal(ActorType.ThirdPerson, config.actorType);
            Assert.Equal(ViewerType.Vive, config.viewerType);
            Assert.Equal(AccountType.Supervisor, config.accountType);
            Assert.False(config.StartWithVoIP);
            // R_1_3 reads as Random mode from index 1 to index 3.
            Assert.Equal(SpawnMode.Random, config.spawnInfos.spawnMode);
            Assert.Equal(1, config.spawnInfos.StartIndex);
            Assert.Equal(3, config.spawnInfos.EndIndex);
        }

        [Fact]
        public void WritesTheDefaultFileWhenThereIsNone()
        {
            VALNODEXConfigManager config = VALNODEXConfigManager.Instance;

            Assert.True(File.Exists(IniPath));
            string written = File.ReadAllText(IniPath);
            Assert.Contains("ViewerType=DesktopClassic", written);
            Assert.Contains("SpawnInfos=R_0_4", written);
            Assert.Equal(ViewerType.DesktopClassic, config.viewerType);
            Assert.Equal(ActorType.FirstPerson, config.actorType);
        }

        [Fact]
        public void ASpawnLineOfTheWrongShapeFallsBackToPointZero()
        {
            // R_x lacks the two indices the spawn line needs.
            File.WriteAllLines(IniPath, new[] { "SpawnInfos=R_x" });

            SpawnInfos spawn = VALNODEXConfigManager.Instance.spawnInfos;

            Assert.Equal(SpawnMode.Point, spawn.spawnMode);
            Assert.Equal(0, spawn.StartIndex);
        }
    }
}
