using GameHost;
using I2.Loc;
using Xunit;

namespace WitchThief.Tests
{
    public class Localization : GameTest
    {
        string Click(string button)
        {
            // A click prints nothing when it succeeds; 60 frames let the page answer.
            Assert.Equal("", Game.Execute("click " + button));
            Game.Execute("frames 60");
            return Game.Show();
        }

        // J12: character select shows the English for its terms (placeholder text written for this build in
        // src/Localization.tsv); the LangaugeSetter switches the language, and Irish, which has no texts yet, shows the terms themselves.
        [Fact]
        public void TermsShowInEnglishAndTheLanguageSetterSwitches()
        {
            Boot();
            SaveSystem.saveFile.FirstTimePlay = 1;
            string page = Click("play");
            Assert.Contains("[tv_Title] Choose Your Character", page);
            Assert.Contains("[Text] Locked: clear the Castle Grounds", page);
            Assert.Contains("[tv_DifficultyBlurb] 4 lives. The challenge as intended.", page);

            Assert.Equal("", Game.Execute("set LangaugeSetter Irish"));
            // Going back and reopening the page shows it again in the language just set.
            Click("backButton");
            Assert.Contains("[tv_Title] MENU_MAIN/CHARACTERSCREEN_TITLE", Click("play"));
            // Irish is the current language even though the page shows the terms.
            Assert.Equal("Irish", LocalizationManager.CurrentLanguage);

            Game.Execute("set LangaugeSetter English");
            Click("backButton");
            Assert.Contains("[tv_Title] Choose Your Character", Click("play"));
        }
    }
}
