/*
 * Gives game code named properties for localization terms, so callers read a property instead of
 * typing a term string. Each nested static class groups terms that share a category prefix. Each
 * of its properties builds its term from that prefix, a slash and the property name, then passes
 * it to ScriptLocalization.Get. Get forwards the term and its option arguments, in the same order,
 * to LocalizationManager.GetTranslation and returns that call's string unchanged. No value is kept
 * between reads, so every property access does a new lookup. There is no shared state here and no
 * required call order.
 */
namespace I2.Loc
{
	/// <summary>
	/// Has only static members and is never instantiated. The nested classes call Get by its
	/// qualified name, ScriptLocalization.Get.
	/// </summary>
	public static class ScriptLocalization
	{
		/// <summary>
		/// Passes all seven arguments by position to GetTranslation, so their order here must match
		/// that method's parameter order. FixForRTL and ignoreRTLnumbers are both bool, so swapping
		/// them would still compile but would change results. Every property below passes only
		/// Term, so each runs with FixForRTL true, maxLineLengthForRTL 0, ignoreRTLnumbers true,
		/// applyParameters false, and both reference arguments null. A caller that needs other
		/// options, such as an override language, must call Get directly.
		/// </summary>
		static public string Get( string Term, bool FixForRTL=true, int maxLineLengthForRTL=0, bool ignoreRTLnumbers=true, bool applyParameters=false, UnityEngine.GameObject localParametersRoot=null, string overrideLanguage=null ) { return LocalizationManager.GetTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers, applyParameters, localParametersRoot, overrideLanguage ); }
/// <summary>
/// Terms under the GAMEPLAY category, four properties in all. The class name matches the prefix
/// before the slash in each term string it holds.
/// </summary>
public static class GAMEPLAY
		{
/// <summary>
/// Example of the pattern: reading GAMEPLAY.GAME_TUTXBBOX_PROMPT calls Get with
/// "GAMEPLAY/GAME_TUTXBBOX_PROMPT" and default options, and returns that result as is.
/// </summary>
public static string GAME_TUTXBBOX_PROMPT{ get{return ScriptLocalization.Get("GAMEPLAY/GAME_TUTXBBOX_PROMPT");}}
/// <summary>
/// A sibling of the term above that differs only in its key. Which of the two a caller reads
/// decides which translated text it gets.
/// </summary>
public static string GAME_TUTPCBOX_PROMPT{ get{return ScriptLocalization.Get("GAMEPLAY/GAME_TUTPCBOX_PROMPT");}}
/// <summary>
/// The term is a string literal, so a property whose literal no longer matches the term in the
/// localization data still compiles. The mismatch only shows at run time, in whatever
/// GetTranslation returns for that key.
/// </summary>
public static string GAME_CARDLOST{ get{return ScriptLocalization.Get("GAMEPLAY/GAME_CARDLOST");}}
/// <summary>
/// Two reads of this property in a row make two lookups. Keep the returned string in a local if it
/// is used several times in one place.
/// </summary>
public static string GAME_CARDCOLLECTED{ get{return ScriptLocalization.Get("GAMEPLAY/GAME_CARDCOLLECTED");}}
}
/// <summary>
/// Terms prefixed MENU_MAIN/, mixing stage difficulty blurbs, stage names and per-character screen
/// texts. Declaration order carries no meaning, since each property holds its own full key.
/// </summary>
public static class MENU_MAIN
		{
/// <summary>
/// The five STAGE_DIFFICULTY_BLURB properties differ only by suffix. Nothing here takes a
/// parameter, so a caller choosing one from a difficulty value must map that value to the right
/// property itself.
/// </summary>
public static string STAGE_DIFFICULTY_BLURB_Chill{ get{return ScriptLocalization.Get("MENU_MAIN/STAGE_DIFFICULTY_BLURB_Chill");}}
public static string STAGE_DIFFICULTY_BLURB_Easy{ get{return ScriptLocalization.Get("MENU_MAIN/STAGE_DIFFICULTY_BLURB_Easy");}}
public static string STAGE_DIFFICULTY_BLURB_Hard{ get{return ScriptLocalization.Get("MENU_MAIN/STAGE_DIFFICULTY_BLURB_Hard");}}
public static string STAGE_DIFFICULTY_BLURB_Insane{ get{return ScriptLocalization.Get("MENU_MAIN/STAGE_DIFFICULTY_BLURB_Insane");}}
public static string STAGE_DIFFICULTY_BLURB_Normal{ get{return ScriptLocalization.Get("MENU_MAIN/STAGE_DIFFICULTY_BLURB_Normal");}}
/// <summary>
/// CHARACTERSCREEN texts come in SPELL, SPEED and PASSIVE sets, each with one property per
/// character suffix: Wizard, Witch, SwordMaiden and DollMaker. Adding a character therefore means
/// adding one property to each set.
/// </summary>
public static string CHARACTERSCREEN_SPELL_Wizard{ get{return ScriptLocalization.Get("MENU_MAIN/CHARACTERSCREEN_SPELL_Wizard");}}
public static string CHARACTERSCREEN_SPELL_Witch{ get{return ScriptLocalization.Get("MENU_MAIN/CHARACTERSCREEN_SPELL_Witch");}}
/// <summary>
/// CHARACTERSCREEN_TITLE has no character suffix, so it is a single term rather than one per
/// character.
/// </summary>
public static string CHARACTERSCREEN_TITLE{ get{return ScriptLocalization.Get("MENU_MAIN/CHARACTERSCREEN_TITLE");}}
public static string CHARACTERSCREEN_SPELL_SwordMaiden{ get{return ScriptLocalization.Get("MENU_MAIN/CHARACTERSCREEN_SPELL_SwordMaiden");}}
public static string CHARACTERSCREEN_SPEED_Wizard{ get{return ScriptLocalization.Get("MENU_MAIN/CHARACTERSCREEN_SPEED_Wizard");}}
public static string CHARACTERSCREEN_SPEED_Witch{ get{return ScriptLocalization.Get("MENU_MAIN/CHARACTERSCREEN_SPEED_Witch");}}
public static string CHARACTERSCREEN_SPEED_SwordMaiden{ get{return ScriptLocalization.Get("MENU_MAIN/CHARACTERSCREEN_SPEED_SwordMaiden");}}
public static string CHARACTERSCREEN_PASSIVE_Wizard{ get{return ScriptLocalization.Get("MENU_MAIN/CHARACTERSCREEN_PASSIVE_Wizard");}}
public static string CHARACTERSCREEN_PASSIVE_Witch{ get{return ScriptLocalization.Get("MENU_MAIN/CHARACTERSCREEN_PASSIVE_Witch");}}
public static string CHARACTERSCREEN_PASSIVE_SwordMaiden{ get{return ScriptLocalization.Get("MENU_MAIN/CHARACTERSCREEN_PASSIVE_SwordMaiden");}}
/// <summary>
/// Stage names are declared from Stage06 down to Stage01, giving six stage terms with each suffix
/// used once. Their order has no effect on lookup.
/// </summary>
public static string STAGE_NAME_Stage06{ get{return ScriptLocalization.Get("MENU_MAIN/STAGE_NAME_Stage06");}}
public static string STAGE_NAME_Stage05{ get{return ScriptLocalization.Get("MENU_MAIN/STAGE_NAME_Stage05");}}
public static string STAGE_NAME_Stage04{ get{return ScriptLocalization.Get("MENU_MAIN/STAGE_NAME_Stage04");}}
public static string STAGE_NAME_Stage03{ get{return ScriptLocalization.Get("MENU_MAIN/STAGE_NAME_Stage03");}}
public static string STAGE_NAME_Stage02{ get{return ScriptLocalization.Get("MENU_MAIN/STAGE_NAME_Stage02");}}
public static string STAGE_NAME_Stage01{ get{return ScriptLocalization.Get("MENU_MAIN/STAGE_NAME_Stage01");}}
/// <summary>
/// The DollMaker spell, speed and passive terms are declared after the stage names, apart from the
/// other characters' sets, but use the same key form.
/// </summary>
public static string CHARACTERSCREEN_SPELL_DollMaker{ get{return ScriptLocalization.Get("MENU_MAIN/CHARACTERSCREEN_SPELL_DollMaker");}}
public static string CHARACTERSCREEN_SPEED_DollMaker{ get{return ScriptLocalization.Get("MENU_MAIN/CHARACTERSCREEN_SPEED_DollMaker");}}
public static string CHARACTERSCREEN_PASSIVE_DollMaker{ get{return ScriptLocalization.Get("MENU_MAIN/CHARACTERSCREEN_PASSIVE_DollMaker");}}
/// <summary>
/// Unlike the SPELL, SPEED and PASSIVE sets, the CLUE set has only SwordMaiden and DollMaker
/// entries. A CLUE term for any other character can only be read by calling Get with the full term
/// string.
/// </summary>
public static string CHARACTERSCREEN_CLUE_SwordMaiden{ get{return ScriptLocalization.Get("MENU_MAIN/CHARACTERSCREEN_CLUE_SwordMaiden");}}
public static string CHARACTERSCREEN_CLUE_DollMaker{ get{return ScriptLocalization.Get("MENU_MAIN/CHARACTERSCREEN_CLUE_DollMaker");}}
}
/// <summary>
/// Terms prefixed NAMES/. Each base name has a Subtitle term, while only DollMaker, SwordMaiden,
/// Witch and Wizard also have a FullName term.
/// </summary>
public static class NAMES
		{
/// <summary>
/// A caller showing a name with its subtitle reads two properties, for example Bishop and then
/// BishopSubtitle. That makes two separate lookups, both with the default options.
/// </summary>
public static string Bishop{ get{return ScriptLocalization.Get("NAMES/Bishop");}}
public static string BishopSubtitle{ get{return ScriptLocalization.Get("NAMES/BishopSubtitle");}}
public static string DollMaker{ get{return ScriptLocalization.Get("NAMES/DollMaker");}}
public static string DollMakerFullName{ get{return ScriptLocalization.Get("NAMES/DollMakerFullName");}}
public static string DollMakerSubtitle{ get{return ScriptLocalization.Get("NAMES/DollMakerSubtitle");}}
public static string ForestWolf{ get{return ScriptLocalization.Get("NAMES/ForestWolf");}}
public static string ForestWolfSubtitle{ get{return ScriptLocalization.Get("NAMES/ForestWolfSubtitle");}}
public static string Grimoire{ get{return ScriptLocalization.Get("NAMES/Grimoire");}}
/// <summary>
/// GrimoireDoll and its subtitle are separate terms from Grimoire's. Nothing here derives one from
/// the other.
/// </summary>
public static string GrimoireDoll{ get{return ScriptLocalization.Get("NAMES/GrimoireDoll");}}
public static string GrimoireDollSubtitle{ get{return ScriptLocalization.Get("NAMES/GrimoireDollSubtitle");}}
public static string GrimoireSubtitle{ get{return ScriptLocalization.Get("NAMES/GrimoireSubtitle");}}
public static string GunAngel{ get{return ScriptLocalization.Get("NAMES/GunAngel");}}
public static string GunAngelSubtitle{ get{return ScriptLocalization.Get("NAMES/GunAngelSubtitle");}}
public static string SwordMaiden{ get{return ScriptLocalization.Get("NAMES/SwordMaiden");}}
public static string SwordMaidenFullName{ get{return ScriptLocalization.Get("NAMES/SwordMaidenFullName");}}
public static string SwordMaidenSubtitle{ get{return ScriptLocalization.Get("NAMES/SwordMaidenSubtitle");}}
public static string Witch{ get{return ScriptLocalization.Get("NAMES/Witch");}}
public static string WitchFullName{ get{return ScriptLocalization.Get("NAMES/WitchFullName");}}
public static string WitchSubtitle{ get{return ScriptLocalization.Get("NAMES/WitchSubtitle");}}
public static string Wizard{ get{return ScriptLocalization.Get("NAMES/Wizard");}}
public static string WizardFullName{ get{return ScriptLocalization.Get("NAMES/WizardFullName");}}
public static string WizardSubtitle{ get{return ScriptLocalization.Get("NAMES/WizardSubtitle");}}
}
/// <summary>
/// The largest group, all prefixed SPELLSandPATTERNS/. Pattern terms are keyed by kind (TITLE,
/// SUBTITLE or TYPE), then a name, then a _p1, _p2 or _p3 suffix. Spell terms are keyed by kind and
/// spell name, with no suffix.
/// </summary>
public static class SPELLSandPATTERNS
		{
/// <summary>
/// Each of the ten pattern names has every kind with every suffix, so ForestWolf, for example, has
/// nine properties across PATTERN_SUBTITLE, PATTERN_TITLE and PATTERN_TYPE, 90 pattern properties
/// in all.
/// </summary>
public static string PATTERN_SUBTITLE_ForestWolf_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_ForestWolf_p1");}}
public static string PATTERN_SUBTITLE_ForestWolf_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_ForestWolf_p2");}}
public static string PATTERN_SUBTITLE_ForestWolf_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_ForestWolf_p3");}}
public static string PATTERN_SUBTITLE_GunAngel_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_GunAngel_p1");}}
public static string PATTERN_SUBTITLE_GunAngel_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_GunAngel_p2");}}
public static string PATTERN_SUBTITLE_GunAngel_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_GunAngel_p3");}}
public static string PATTERN_SUBTITLE_SM1_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_SM1_p1");}}
public static string PATTERN_SUBTITLE_SM1_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_SM1_p2");}}
public static string PATTERN_SUBTITLE_SM1_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_SM1_p3");}}
public static string PATTERN_SUBTITLE_SM2_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_SM2_p1");}}
public static string PATTERN_SUBTITLE_SM2_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_SM2_p2");}}
public static string PATTERN_SUBTITLE_SM2_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_SM2_p3");}}
/// <summary>
/// Title terms share name and suffix with the matching subtitle and type terms. A caller showing
/// one pattern can change only the kind part, for example PATTERN_TITLE_GunAngel_p2 beside
/// PATTERN_SUBTITLE_GunAngel_p2.
/// </summary>
public static string PATTERN_TITLE_ForestWolf_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_ForestWolf_p1");}}
public static string PATTERN_TITLE_ForestWolf_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_ForestWolf_p2");}}
public static string PATTERN_TITLE_ForestWolf_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_ForestWolf_p3");}}
public static string PATTERN_TITLE_GunAngel_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_GunAngel_p1");}}
public static string PATTERN_TITLE_GunAngel_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_GunAngel_p2");}}
public static string PATTERN_TITLE_GunAngel_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_GunAngel_p3");}}
public static string PATTERN_TITLE_SM1_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_SM1_p1");}}
public static string PATTERN_TITLE_SM1_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_SM1_p2");}}
public static string PATTERN_TITLE_SM1_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_SM1_p3");}}
public static string PATTERN_TITLE_SM2_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_SM2_p1");}}
public static string PATTERN_TITLE_SM2_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_SM2_p2");}}
public static string PATTERN_TITLE_SM2_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_SM2_p3");}}
/// <summary>
/// Type terms are declared out of suffix order here and below, with p2 before p1 and p3 before p2.
/// This does not affect lookup, because each property carries its complete term.
/// </summary>
public static string PATTERN_TYPE_ForestWolf_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_ForestWolf_p1");}}
public static string PATTERN_TYPE_ForestWolf_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_ForestWolf_p2");}}
public static string PATTERN_TYPE_GunAngel_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_GunAngel_p1");}}
public static string PATTERN_TYPE_ForestWolf_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_ForestWolf_p3");}}
public static string PATTERN_TYPE_SM2_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_SM2_p2");}}
public static string PATTERN_TYPE_SM2_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_SM2_p1");}}
public static string PATTERN_TYPE_SM1_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_SM1_p3");}}
public static string PATTERN_TYPE_SM1_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_SM1_p2");}}
public static string PATTERN_TYPE_SM1_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_SM1_p1");}}
public static string PATTERN_TYPE_GunAngel_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_GunAngel_p3");}}
public static string PATTERN_TYPE_GunAngel_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_GunAngel_p2");}}
public static string PATTERN_TYPE_SM2_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_SM2_p3");}}
/// <summary>
/// Spell terms have no _p suffix. The six spell names are ArcaneStorm, VoidSlash, StealSpell,
/// Inferno, Starfall and BlinkStrike, and each has SPELL_TYPE, SPELL_TITLE and SPELL_SUBTITLE,
/// giving eighteen properties. The ArcaneStorm subtitle is declared apart from the other subtitles.
/// </summary>
public static string SPELL_SUBTITLE_ArcaneStorm{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_SUBTITLE_ArcaneStorm");}}
public static string SPELL_TYPE_VoidSlash{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_TYPE_VoidSlash");}}
public static string SPELL_TYPE_StealSpell{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_TYPE_StealSpell");}}
public static string SPELL_TYPE_Inferno{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_TYPE_Inferno");}}
public static string SPELL_TYPE_Starfall{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_TYPE_Starfall");}}
public static string SPELL_TYPE_BlinkStrike{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_TYPE_BlinkStrike");}}
public static string SPELL_TYPE_ArcaneStorm{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_TYPE_ArcaneStorm");}}
public static string SPELL_TITLE_VoidSlash{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_TITLE_VoidSlash");}}
public static string SPELL_TITLE_StealSpell{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_TITLE_StealSpell");}}
public static string SPELL_TITLE_Starfall{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_TITLE_Starfall");}}
public static string SPELL_TITLE_Inferno{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_TITLE_Inferno");}}
public static string SPELL_TITLE_BlinkStrike{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_TITLE_BlinkStrike");}}
public static string SPELL_TITLE_ArcaneStorm{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_TITLE_ArcaneStorm");}}
public static string SPELL_SUBTITLE_VoidSlash{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_SUBTITLE_VoidSlash");}}
public static string SPELL_SUBTITLE_StealSpell{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_SUBTITLE_StealSpell");}}
public static string SPELL_SUBTITLE_Starfall{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_SUBTITLE_Starfall");}}
public static string SPELL_SUBTITLE_Inferno{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_SUBTITLE_Inferno");}}
public static string SPELL_SUBTITLE_BlinkStrike{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/SPELL_SUBTITLE_BlinkStrike");}}
/// <summary>
/// Grimoire and GrimoireDoll pattern terms use the same kind, name and suffix layout as the earlier
/// pattern names.
/// </summary>
public static string PATTERN_SUBTITLE_Grimoire_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_Grimoire_p3");}}
public static string PATTERN_SUBTITLE_Grimoire_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_Grimoire_p2");}}
public static string PATTERN_SUBTITLE_Grimoire_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_Grimoire_p1");}}
public static string PATTERN_SUBTITLE_GrimoireDoll_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_GrimoireDoll_p3");}}
public static string PATTERN_SUBTITLE_GrimoireDoll_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_GrimoireDoll_p2");}}
public static string PATTERN_SUBTITLE_GrimoireDoll_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_GrimoireDoll_p1");}}
/// <summary>
/// Bishop and DollMaker pattern names carry a digit before the _p suffix: Bishop1, Bishop2,
/// DollMaker1 and DollMaker2. Each numbered name is its own set, so Bishop1_p1 and Bishop2_p1 are
/// distinct keys.
/// </summary>
public static string PATTERN_TITLE_Bishop1_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_Bishop1_p1");}}
public static string PATTERN_TITLE_Bishop1_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_Bishop1_p2");}}
public static string PATTERN_TITLE_Bishop1_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_Bishop1_p3");}}
public static string PATTERN_TITLE_Bishop2_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_Bishop2_p1");}}
public static string PATTERN_TITLE_Bishop2_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_Bishop2_p2");}}
public static string PATTERN_TITLE_Grimoire_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_Grimoire_p3");}}
public static string PATTERN_TITLE_Grimoire_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_Grimoire_p2");}}
public static string PATTERN_TITLE_Grimoire_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_Grimoire_p1");}}
public static string PATTERN_TITLE_GrimoireDoll_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_GrimoireDoll_p3");}}
public static string PATTERN_TITLE_GrimoireDoll_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_GrimoireDoll_p2");}}
public static string PATTERN_TITLE_GrimoireDoll_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_GrimoireDoll_p1");}}
public static string PATTERN_TITLE_DollMaker2_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_DollMaker2_p3");}}
public static string PATTERN_TITLE_DollMaker2_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_DollMaker2_p2");}}
public static string PATTERN_TITLE_DollMaker2_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_DollMaker2_p1");}}
public static string PATTERN_TITLE_DollMaker1_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_DollMaker1_p3");}}
public static string PATTERN_TITLE_DollMaker1_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_DollMaker1_p2");}}
public static string PATTERN_TITLE_DollMaker1_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_DollMaker1_p1");}}
/// <summary>
/// The last Bishop2 title is declared apart from its siblings, but its term follows the same
/// pattern and completes the three Bishop2 titles.
/// </summary>
public static string PATTERN_TITLE_Bishop2_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TITLE_Bishop2_p3");}}
/// <summary>
/// Type terms for the numbered names, then for GrimoireDoll and Grimoire, each with all three
/// suffixes.
/// </summary>
public static string PATTERN_TYPE_Bishop1_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_Bishop1_p1");}}
public static string PATTERN_TYPE_Bishop1_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_Bishop1_p2");}}
public static string PATTERN_TYPE_Bishop1_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_Bishop1_p3");}}
public static string PATTERN_TYPE_Bishop2_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_Bishop2_p1");}}
public static string PATTERN_TYPE_Bishop2_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_Bishop2_p2");}}
public static string PATTERN_TYPE_Bishop2_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_Bishop2_p3");}}
public static string PATTERN_TYPE_DollMaker1_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_DollMaker1_p1");}}
public static string PATTERN_TYPE_DollMaker1_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_DollMaker1_p2");}}
public static string PATTERN_TYPE_DollMaker1_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_DollMaker1_p3");}}
public static string PATTERN_TYPE_DollMaker2_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_DollMaker2_p1");}}
public static string PATTERN_TYPE_DollMaker2_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_DollMaker2_p2");}}
public static string PATTERN_TYPE_DollMaker2_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_DollMaker2_p3");}}
public static string PATTERN_TYPE_GrimoireDoll_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_GrimoireDoll_p1");}}
public static string PATTERN_TYPE_GrimoireDoll_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_GrimoireDoll_p2");}}
public static string PATTERN_TYPE_GrimoireDoll_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_GrimoireDoll_p3");}}
public static string PATTERN_TYPE_Grimoire_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_Grimoire_p1");}}
public static string PATTERN_TYPE_Grimoire_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_Grimoire_p2");}}
public static string PATTERN_TYPE_Grimoire_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_TYPE_Grimoire_p3");}}
/// <summary>
/// Subtitle terms for the remaining pattern names, declared in descending suffix order. With these,
/// all ten pattern names have their nine pattern properties.
/// </summary>
public static string PATTERN_SUBTITLE_DollMaker2_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_DollMaker2_p3");}}
public static string PATTERN_SUBTITLE_DollMaker2_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_DollMaker2_p2");}}
public static string PATTERN_SUBTITLE_DollMaker2_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_DollMaker2_p1");}}
public static string PATTERN_SUBTITLE_DollMaker1_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_DollMaker1_p3");}}
public static string PATTERN_SUBTITLE_DollMaker1_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_DollMaker1_p2");}}
public static string PATTERN_SUBTITLE_DollMaker1_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_DollMaker1_p1");}}
public static string PATTERN_SUBTITLE_Bishop2_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_Bishop2_p3");}}
public static string PATTERN_SUBTITLE_Bishop2_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_Bishop2_p2");}}
public static string PATTERN_SUBTITLE_Bishop2_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_Bishop2_p1");}}
public static string PATTERN_SUBTITLE_Bishop1_p3{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_Bishop1_p3");}}
public static string PATTERN_SUBTITLE_Bishop1_p2{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_Bishop1_p2");}}
/// <summary>
/// Last property of the group. Like the others it passes only the term, so RTL handling and
/// parameter options stay at Get's defaults.
/// </summary>
public static string PATTERN_SUBTITLE_Bishop1_p1{ get{return ScriptLocalization.Get("SPELLSandPATTERNS/PATTERN_SUBTITLE_Bishop1_p1");}}
}
/// <summary>
/// Terms prefixed TOOLTIPS/, named ToolTip_01 to ToolTip_45 with each number present once. They are
/// declared in a scattered order that does not matter for lookup.
/// </summary>
public static class TOOLTIPS
		{
/// <summary>
/// The number in each key is zero-padded to two digits. A caller that builds the key for Get from a
/// number needs the same form, such as "TOOLTIPS/ToolTip_07" for 7.
/// </summary>
public static string ToolTip_01{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_01");}}
public static string ToolTip_07{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_07");}}
public static string ToolTip_06{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_06");}}
public static string ToolTip_05{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_05");}}
public static string ToolTip_04{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_04");}}
public static string ToolTip_03{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_03");}}
public static string ToolTip_02{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_02");}}
public static string ToolTip_08{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_08");}}
public static string ToolTip_09{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_09");}}
public static string ToolTip_10{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_10");}}
public static string ToolTip_11{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_11");}}
public static string ToolTip_12{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_12");}}
public static string ToolTip_13{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_13");}}
public static string ToolTip_14{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_14");}}
public static string ToolTip_15{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_15");}}
public static string ToolTip_16{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_16");}}
public static string ToolTip_17{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_17");}}
public static string ToolTip_18{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_18");}}
public static string ToolTip_19{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_19");}}
public static string ToolTip_20{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_20");}}
public static string ToolTip_21{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_21");}}
public static string ToolTip_22{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_22");}}
public static string ToolTip_23{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_23");}}
/// <summary>
/// ToolTip_25 is declared before ToolTip_24, which comes only after 30 down to 26. The property
/// names, not their positions, pick the term.
/// </summary>
public static string ToolTip_25{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_25");}}
public static string ToolTip_30{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_30");}}
public static string ToolTip_29{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_29");}}
public static string ToolTip_28{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_28");}}
public static string ToolTip_27{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_27");}}
public static string ToolTip_26{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_26");}}
public static string ToolTip_24{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_24");}}
/// <summary>
/// Numbers 45 down to 40 come before 31 to 39. Nothing here lists the numbers, so adding ToolTip_46
/// means adding one more property with a matching literal.
/// </summary>
public static string ToolTip_45{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_45");}}
public static string ToolTip_44{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_44");}}
public static string ToolTip_43{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_43");}}
public static string ToolTip_42{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_42");}}
public static string ToolTip_41{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_41");}}
public static string ToolTip_40{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_40");}}
public static string ToolTip_31{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_31");}}
public static string ToolTip_32{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_32");}}
public static string ToolTip_33{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_33");}}
public static string ToolTip_34{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_34");}}
public static string ToolTip_35{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_35");}}
public static string ToolTip_36{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_36");}}
public static string ToolTip_37{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_37");}}
public static string ToolTip_38{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_38");}}
/// <summary>
/// Last of the 45 tooltip properties. Nothing here indexes them by number, so code that wants the
/// tooltip for a computed number must choose among the properties itself or call Get with the
/// composed term.
/// </summary>
public static string ToolTip_39{ get{return ScriptLocalization.Get("TOOLTIPS/ToolTip_39");}}
}
}
}
