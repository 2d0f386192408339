/*
 * Reads a one-fixture-type patch XML with `MiseAJour` and checks the profile, its channel, the
 * default preset and the two fixtures it builds.
 */
using UnityEngine;
using Xunit;

// J15: the patch XML sent by the controller is read into profiles, channels, presets and fixtures.
public class PatchReadingTests
{
    /// <summary>
    /// One library with one mode and a single dimmer channel declaring zero presets. Two fixtures
    /// use it at addresses 0 and 1.
    /// </summary>
    const string Patch =
        "<Patch3D Version=\"1.0\"><LPPatch LPNumber=\"2\"><LPFixtures>" +
        "<LPLibrary LPName=\"Generic.PAR\"><LPProperties LP3DObject=\"TRAD1\" LPBeamOpening=\"20\"/>" +
        "<LPModes><LPMode LPNbChannel=\"1\"><LPChannel LPChannelType=\"3\" LPChannelName=\"Dim\">" +
        "<LPPresets LPNbPreset=\"0\"/></LPChannel></LPMode></LPModes>" +
        "<LPFixture LPAddress=\"0\" LPId=\"1\" LPName=\"PAR.1\" LPUniverse=\"0\"/>" +
        "<LPFixture LPAddress=\"1\" LPId=\"2\" LPName=\"PAR.2\" LPUniverse=\"0\"/>" +
        "</LPLibrary></LPFixtures></LPPatch></Patch3D>";

    [Fact]
    public void MiseAJourReadsProfilesChannelsDefaultPresetsAndFixtures()
    {
        using (var run = new Run())
        {
            var patch = run.scene.patchManager;
            // `fichierName` holds the XML text itself here, not a file path.
            patch.fichierName = Patch;

            patch.MiseAJour();

            // The profile is looked up by "Generic", the part of LPName before the dot.
            Profile profile = patch.managerProfile.GetProfile("Generic");
            Assert.NotNull(profile);
            Assert.Equal("TRAD1", profile.typeObjet3D);
            Assert.Equal(lpChannelType.LP_CH_DIMMER, profile.listeChannel[0].type);
            // A dimmer preset is present even though the channel declares none.
            Assert.Equal(lpPresetType.LP_PR_DIMMER, profile.listeChannel[0].listePreset[0].type);
            Assert.Equal(new[] { 0, 1 }, patch.listeFixture.ConvertAll(f => f.adresse).ToArray());
            Assert.Equal("Generic.PAR", patch.listeFixture[1].nomProfile);
        }
    }
}
