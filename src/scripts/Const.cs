namespace WitchThief
{
    public static class Const
    {
        // The main menu's pages that have a camera position of their own (GUI_MainMenuManager.ChangeCamPos).
        public enum GUI_Page { MainMenu, CharacterSelect };
    }
}
