/*
 * Fills the main window's game-settings controls from one server profile's Game.ini file.
 * LoadGameContent builds the file path from the download-directory and profile-name text boxes and
 * reads the whole file. It passes the text to IniFile and looks up every key in the single
 * /script/shootergame.shootergamemode section. Plain values go straight into text boxes as text.
 * Flag values go through ToBoolean into check boxes, where a null result shows as unchecked. A
 * missing file leaves every control as it was, and any exception stops the load at that step and
 * is reported in a message box and on the console.
 */
using FentaTro.Resources;
using System;
using System.Windows;
using System.IO;

using Path = System.IO.Path;
using File = System.IO.File;
using Directory = System.IO.Directory;
using FileInfo = System.IO.FileInfo;

namespace FentaTro
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Reads the selected profile's Game.ini and copies its values into the form, returning
        /// nothing. The path is built from txtDownloadDirectory and profileNameTextBox, so both
        /// must be set first. With a directory of C:\Servers and a profile named Main, the file
        /// read is C:\Servers\profiles\Main\ShooterGame\Saved\Config\WindowsServer\Game.ini.
        /// Path.Combine restarts from any segment that is rooted, so an absolute path typed as the
        /// profile name replaces the directory part. All output goes to WPF controls, so the method
        /// must run on the UI thread that owns them.
        /// </summary>
        private void LoadGameContent()
        {
            // Everything from building the path to the last check box sits in one try block. An
            // exception at any step stops the method at that step: controls set before it keep
            // their new values, and the rest keep whatever they showed before. File.Exists covers
            // only the usual case. If the file is removed or locked between that check and
            // File.ReadAllText, the read throws and the catch below reports it.
            try
            {
                // Get the profile path
                string profilePath = txtDownloadDirectory.Text;
                // Get the Game.ini path from the selected profile
                string gameSettingsPath = Path.Combine(profilePath, "profiles", profileNameTextBox.Text, "ShooterGame", "Saved", "Config", "WindowsServer", "Game.ini");

                // Check if the file exists

                if (File.Exists(gameSettingsPath))
                {
                    // Read the INI file content
                    string fileContent = File.ReadAllText(gameSettingsPath);

                    // Parse the ini file
                    IniFile gameIni = new IniFile(fileContent);

                    // get the immediate values from the Game.ini file
                    maxtribeLogTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "MaxTribeLogs");
                    // ItemStatClamps is an indexed key, and the bracketed index is part of the key
                    // string passed to GetValue. Each of the eight entries, [0] through [7], is
                    // looked up on its own and fills its own text box. Values are copied as raw
                    // text with no parsing or range check. If the index on a line is changed, that
                    // value simply moves to a different control, and nothing flags it.
                    ItemStatClampsQualityTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "ItemStatClamps[0]");
                    ItemStatClampsArmourTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "ItemStatClamps[1]");
                    ItemStatClampsDurabilityTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "ItemStatClamps[2]");
                    ItemStatClampsWeaponDMGTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "ItemStatClamps[3]");
                    ItemStatClampsClipAmmoTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "ItemStatClamps[4]");
                    ItemStatClampsHypothermalQualityTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "ItemStatClamps[5]");
                    ItemStatClampsWeightQualityTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "ItemStatClamps[6]");
                    // Index 7 is the highest ItemStatClamps entry read, so any higher index in the
                    // file is not loaded by this method.
                    ItemStatClampsHyperthermalQualityTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "ItemStatClamps[7]");
                    // PlayerBaseStatMultipliers uses the same bracketed-key scheme with twelve
                    // entries, [0] through [11]. By control name, they map in order to health,
                    // stamina, torpidity, oxygen, food, water, temperature, weight, damage, speed,
                    // fortitude and crafting.
                    basePlayerHealthTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PlayerBaseStatMultipliers[0]");
                    baseplayerStaminaTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PlayerBaseStatMultipliers[1]");
                    baseplayerTorpidityTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PlayerBaseStatMultipliers[2]");
                    baseplayerOxygenTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PlayerBaseStatMultipliers[3]");
                    baseplayerFoodTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PlayerBaseStatMultipliers[4]");
                    baseplayerWaterTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PlayerBaseStatMultipliers[5]");
                    baseplayerTemperatureTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PlayerBaseStatMultipliers[6]");
                    baseplayerWeightTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PlayerBaseStatMultipliers[7]");
                    baseplayerDamageTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PlayerBaseStatMultipliers[8]");
                    baseplayerSpeedTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PlayerBaseStatMultipliers[9]");
                    baseplayerFortitudeTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PlayerBaseStatMultipliers[10]");
                    baseplayerCraftingTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PlayerBaseStatMultipliers[11]");
                    // PerLevelStatsMultiplier_Player uses the same [0] to [11] order as the base
                    // multipliers above. The two blocks line up index for index, so an index
                    // change in one block has to be matched in the other.
                    perLevelHealthTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Player[0]");
                    perLevelStaminaTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Player[1]");
                    perLevelTorpidityTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Player[2]");
                    perLevelOxygenTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Player[3]");
                    perLevelFoodTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Player[4]");
                    perLevelWaterTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Player[5]");
                    perLevelTemperatureTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Player[6]");
                    perLevelWeightTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Player[7]");
                    perLevelDamageTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Player[8]");
                    perLevelSpeedTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Player[9]");
                    perLevelFortitudeTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Player[10]");
                    perLevelCraftingTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Player[11]");
                    // MatingIntervalMultiplier and FuelConsumptionIntervalMultiplier are plain
                    // scalar keys, read without an index.
                    MatingIntervalMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "MatingIntervalMultiplier");
                    FuelConsumptionIntervalMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "FuelConsumptionIntervalMultiplier");
                    // The dino blocks read only indices 0, 1, 3, 4, 7, 8 and 9. Indices 2, 5 and 6
                    // have no control here, so values stored under them in the file are neither
                    // shown nor changed by this method. These controls carry no TextBox suffix in
                    // their names.
                    WildHealth.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_DinoWild[0]");
                    WildStamina.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_DinoWild[1]");
                    WildOxygen.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_DinoWild[3]");
                    WildFood.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_DinoWild[4]");
                    WildWeight.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_DinoWild[7]");
                    WildDamage.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_DinoWild[8]");
                    WildSpeed.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_DinoWild[9]");
                    // PerLevelStatsMultiplier_DinoTamed reads the same seven indices as the wild
                    // block, each into the Tamed control with the same stat name.
                    TamedHealth.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_DinoTamed[0]");
                    TamedStamina.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_DinoTamed[1]");
                    TamedOxygen.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_DinoTamed[3]");
                    TamedFood.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_DinoTamed[4]");
                    TamedWeight.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_DinoTamed[7]");
                    TamedDamage.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_DinoTamed[8]");
                    TamedSpeed.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_DinoTamed[9]");
                    // Tamed_Add repeats the same seven-index pattern into the TamedAdd controls.
                    TamedAddHealth.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Tamed_Add[0]");
                    TamedAddStamina.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Tamed_Add[1]");
                    TamedAddOxygen.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Tamed_Add[3]");
                    TamedAddFood.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Tamed_Add[4]");
                    TamedAddWeight.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Tamed_Add[7]");
                    TamedAddDamage.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Tamed_Add[8]");
                    TamedAddSpeed.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Tamed_Add[9]");
                    // Tamed_Affinity is the last of the four dino blocks. All four use the same
                    // seven indices, so their control sets line up by stat name.
                    TamedAffinityHealth.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Tamed_Affinity[0]");
                    TamedAffinityStamina.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Tamed_Affinity[1]");
                    TamedAffinityOxygen.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Tamed_Affinity[3]");
                    TamedAffinityFood.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Tamed_Affinity[4]");
                    TamedAffinityWeight.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Tamed_Affinity[7]");
                    TamedAffinityDamage.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Tamed_Affinity[8]");
                    TamedAffinitySpeed.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PerLevelStatsMultiplier_Tamed_Affinity[9]");
                    // From here on every key is a scalar, read once into one text box. The order
                    // of these lines has no effect on the result, because each lookup is
                    // independent of the others.
                    MatingSpeedMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "MatingSpeedMultiplier");
                    EggHatchSpeedMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "EggHatchSpeedMultiplier");
                    BabyMatureSpeedMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "BabyMatureSpeedMultiplier");
                    BabyFoodConsumptionSpeedMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "BabyFoodConsumptionSpeedMultiplier");
                    // The imprinting scale and imprint amount are separate keys with separate
                    // boxes, and nothing here relates one value to the other.
                    BabyImprintingStatScaleMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "BabyImprintingStatScaleMultiplier");
                    BabyImprintAmountMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "BabyImprintAmountMultiplier");
                    BabyCuddleIntervalMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "BabyCuddleIntervalMultiplier");
                    BabyCuddleGracePeriodMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "BabyCuddleGracePeriodMultiplier");
                    BabyCuddleLoseImprintQualitySpeedMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "BabyCuddleLoseImprintQualitySpeedMultiplier");
                    MaxFallSpeedMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "MaxFallSpeedMultiplier");
                    // The three IncreasePvPRespawnInterval keys are read side by side, each into
                    // its own box, and none is checked against the others.
                    IncreasePvPRespawnIntervalCheckPeriodTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "IncreasePvPRespawnIntervalCheckPeriod");
                    IncreasePvPRespawnIntervalMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "IncreasePvPRespawnIntervalMultiplier");
                    IncreasePvPRespawnIntervalBaseAmountTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "IncreasePvPRespawnIntervalBaseAmount");
                    MaxAlliancesPerTribeTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "MaxAlliancesPerTribe");
                    MaxTribesPerAllianceTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "MaxTribesPerAlliance");
                    // The key MaxNumberOfPlayersInTribe fills maxPlayerTribeTextBox. The control
                    // name does not match the key, so search by the key string when tracing where
                    // a setting is shown.
                    maxPlayerTribeTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "MaxNumberOfPlayersInTribe");
                    PreventOfflinePvPConnectionInvincibleIntervalTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PreventOfflinePvPConnectionInvincibleInterval");
                    SupplyCrateLootQualityMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "SupplyCrateLootQualityMultiplier");
                    DestroyTamesOverLevelClampTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "DestroyTamesOverLevelClamp");
                    CustomRecipeSkillMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "CustomRecipeSkillMultiplier");
                    PassiveTameIntervalMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PassiveTameIntervalMultiplier");
                    DinoHarvestingDamageMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "DinoHarvestingDamageMultiplier");
                    DinoTurretDamageMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "DinoTurretDamageMultiplier");
                    WildDinoCharacterFoodDrainMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "WildDinoCharacterFoodDrainMultiplier");
                    TamedDinoCharacterFoodDrainMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "TamedDinoCharacterFoodDrainMultiplier");
                    WildDinoTorporDrainMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "WildDinoTorporDrainMultiplier");
                    GlobalSpoilingTimeMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "GlobalSpoilingTimeMultiplier");
                    GlobalItemDecompositionTimeMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "GlobalItemDecompositionTimeMultiplier");
                    GlobalCorpseDecompositionTimeMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "GlobalCorpseDecompositionTimeMultiplier");
                    CropDecaySpeedMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "CropDecaySpeedMultiplier");
                    CropGrowthSpeedMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "CropGrowthSpeedMultiplier");
                    LayEggIntervalMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "LayEggIntervalMultiplier");
                    PoopIntervalMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PoopIntervalMultiplier");
                    HairGrowthSpeedMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "HairGrowthSpeedMultiplier");
                    // Generic and craft XP are read here, while harvest, kill and special XP are
                    // read further down. All five are separate keys with separate boxes.
                    GenericXPMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "GenericXPMultiplier");
                    CraftXPMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "CraftXPMultiplier");
                    TribeSlotReuseCooldownTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "TribeSlotReuseCooldown");
                    CraftingSkillBonusMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "CraftingSkillBonusMultiplier");
                    PlayerHarvestingDamageMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PlayerHarvestingDamageMultiplier");
                    UseCorpseLifeSpanMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "UseCorpseLifeSpanMultiplier");
                    PvPZoneStructureDamageMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "PvPZoneStructureDamageMultiplier");
                    StructureDamageRepairCooldownTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "StructureDamageRepairCooldown");
                    // The key passed here is TheMaxStructuresInRange, with the leading word as
                    // part of the key string.
                    TheMaxStructuresInRangeTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "TheMaxStructuresInRange");
                    StructureDamageMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "StructureDamageMultiplier");
                    FastDecayIntervalTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "FastDecayInterval");
                    LimitTurretsNumTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "LimitTurretsNum");
                    BaseTemperatureMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "BaseTemperatureMultiplier");
                    ResourceNoReplenishRadiusStructuresTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "ResourceNoReplenishRadiusStructures");
                    HarvestXPMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "HarvestXPMultiplier");
                    KillXPMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "KillXPMultiplier");
                    SpecialXPMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "SpecialXPMultiplier");
                    FishingLootQualityMultiplierTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "FishingLootQualityMultiplier");
                    // LimitGeneratorsRange and LimitGeneratorsNum are read as text like every
                    // other scalar. There is no numeric check, so a non-numeric value in the file
                    // appears in the box unchanged.
                    LimitGeneratorsRangeTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "LimitGeneratorsRange");
                    // LimitGeneratorsNum is the last text value. A throw from any lookup up to
                    // here leaves every check box untouched, because check boxes are set only
                    // further down.
                    LimitGeneratorsNumTextBox.Text = gameIni.GetValue("/script/shootergame.shootergamemode", "LimitGeneratorsNum");

                    // get the bool values from the Game.ini file
                    bool? bDisableStructurePlacementCollisionChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bDisableStructurePlacementCollision").ToBoolean();
                    // Every flag is first read into a nullable local and assigned only after all
                    // twenty-five have been read. If any GetValue or ToBoolean call in this group
                    // throws, no check box is changed at all, while the text boxes above already
                    // hold the new values.
                    bool? bAllowPlatformSaddleMultiFloorsChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bAllowPlatformSaddleMultiFloors").ToBoolean();
                    bool? bUseTameLimitForStructuresOnlyChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bUseTameLimitForStructuresOnly").ToBoolean();
                    bool? bHardLimitTurretsInRangeChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bHardLimitTurretsInRange").ToBoolean();
                    bool? bLimitTurretsInRangeChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bLimitTurretsInRange").ToBoolean();
                    bool? bAllowCustomRecipesChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bAllowCustomRecipes").ToBoolean();
                    bool? bAllowUnlimitedRespecsChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bAllowUnlimitedRespecs").ToBoolean();
                    bool? bFlyerPlatformAllowUnalignedDinoBasingChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bFlyerPlatformAllowUnalignedDinoBasing").ToBoolean();
                    bool? bPassiveDefensesDamageRiderlessDinosChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bPassiveDefensesDamageRiderlessDinos").ToBoolean();
                    bool? bUseDinoLevelUpAnimationsChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bUseDinoLevelUpAnimations").ToBoolean();
                    bool? bAllowUnclaimDinosChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bAllowUnclaimDinos").ToBoolean();
                    bool? bAllowFlyerSpeedLevelingChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bAllowFlyerSpeedLeveling").ToBoolean();
                    bool? bDisableDinoRidingChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bDisableDinoRiding").ToBoolean();
                    bool? bDisableDinoTamingChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bDisableDinoTaming").ToBoolean();
                    bool? bDisableDinoBreedingChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bDisableDinoBreeding").ToBoolean();
                    bool? bUseCorpseLocatorChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bUseCorpseLocator").ToBoolean();
                    bool? bPvEDisableFriendlyFireChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bPvEDisableFriendlyFire").ToBoolean();
                    bool? bDisableFriendlyFireChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bDisableFriendlyFire").ToBoolean();
                    // bUseSingleplayerSettings ends the group whose keys start with a b. That
                    // prefix is part of the key string; the lookup does not add it.
                    bool? bUseSingleplayerSettingsChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bUseSingleplayerSettings").ToBoolean();
                    // unique parameters
                    bool? AllowAnyoneBabyImprintCuddleChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "AllowAnyoneBabyImprintCuddle").ToBoolean();
                    // DisableImprintDinoBuff, like AllowAnyoneBabyImprintCuddle, is looked up
                    // without a b prefix. This code neither adds nor strips a prefix, so the key
                    // must be written here as it is named in the file.
                    bool? DisableImprintDinoBuffChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "DisableImprintDinoBuff").ToBoolean();
                    // bPvEAllowTribeWar and bPvEAllowTribeWarCancel are read and shown
                    // independently, and no rule here ties the cancel box to the war box.
                    bool? bPvEAllowTribeWarChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bPvEAllowTribeWar").ToBoolean();
                    bool? bPvEAllowTribeWarCancelChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bPvEAllowTribeWarCancel").ToBoolean();
                    bool? bAllowSpeedLevelingChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bAllowSpeedLeveling").ToBoolean();
                    // bShowCreativeMode is the last flag read but is assigned second below. The
                    // assignment order differs from the read order, but each box takes only its
                    // own local, so the order does not matter.
                    bool? bShowCreativeModeChecked = gameIni.GetValue("/script/shootergame.shootergamemode", "bShowCreativeMode").ToBoolean();

                    // assign
                    bDisableStructurePlacementCollisionCheckBox.IsChecked = bDisableStructurePlacementCollisionChecked ?? false;
                    // The null-coalescing false makes a null from ToBoolean show as unchecked, so
                    // the form cannot tell a null result from an explicit false. IsChecked is
                    // itself bool?, but its indeterminate state is never produced here.
                    bShowCreativeModeCheckBox.IsChecked = bShowCreativeModeChecked ?? false;
                    bAllowSpeedLevelingCheckBox.IsChecked = bAllowSpeedLevelingChecked ?? false;
                    // bHardLimitTurretsInRange and bLimitTurretsInRange are set side by side but
                    // independently, so either box can be checked without the other.
                    bHardLimitTurretsInRangeCheckBox.IsChecked = bHardLimitTurretsInRangeChecked ?? false;
                    bLimitTurretsInRangeCheckBox.IsChecked = bLimitTurretsInRangeChecked ?? false;
                    bFlyerPlatformAllowUnalignedDinoBasingCheckBox.IsChecked = bFlyerPlatformAllowUnalignedDinoBasingChecked ?? false;
                    bAllowCustomRecipesCheckBox.IsChecked = bAllowCustomRecipesChecked ?? false;
                    bAllowUnlimitedRespecsCheckBox.IsChecked = bAllowUnlimitedRespecsChecked ?? false;
                    bPassiveDefensesDamageRiderlessDinosCheckBox.IsChecked = bPassiveDefensesDamageRiderlessDinosChecked ?? false;
                    bUseTameLimitForStructuresOnlyCheckBox.IsChecked = bUseTameLimitForStructuresOnlyChecked ?? false;
                    bUseDinoLevelUpAnimationsCheckBox.IsChecked = bUseDinoLevelUpAnimationsChecked ?? false;
                    bAllowUnclaimDinosCheckBox.IsChecked = bAllowUnclaimDinosChecked ?? false;
                    bAllowFlyerSpeedLevelingCheckBox.IsChecked = bAllowFlyerSpeedLevelingChecked ?? false;
                    bDisableDinoRidingCheckBox.IsChecked = bDisableDinoRidingChecked ?? false;
                    bDisableDinoTamingCheckBox.IsChecked = bDisableDinoTamingChecked ?? false;
                    bDisableDinoBreedingCheckBox.IsChecked = bDisableDinoBreedingChecked ?? false;
                    bUseCorpseLocatorCheckBox.IsChecked = bUseCorpseLocatorChecked ?? false;
                    bAllowPlatformSaddleMultiFloorsCheckBox.IsChecked = bAllowPlatformSaddleMultiFloorsChecked ?? false;
                    bPvEDisableFriendlyFireCheckBox.IsChecked = bPvEDisableFriendlyFireChecked ?? false;
                    bDisableFriendlyFireCheckBox.IsChecked = bDisableFriendlyFireChecked ?? false;
                    bUseSingleplayerSettingsCheckBox.IsChecked = bUseSingleplayerSettingsChecked ?? false;
                    AllowAnyoneBabyImprintCuddleCheckBox.IsChecked = AllowAnyoneBabyImprintCuddleChecked ?? false;
                    DisableImprintDinoBuffCheckBox.IsChecked = DisableImprintDinoBuffChecked ?? false;
                    bPvEAllowTribeWarCheckBox.IsChecked = bPvEAllowTribeWarChecked ?? false;
                    // This is the last of the twenty-five assignments, and each local read above
                    // is assigned exactly once. A new flag therefore needs both a read line and an
                    // assignment line, or it is loaded and never shown.
                    bPvEAllowTribeWarCancelCheckBox.IsChecked = bPvEAllowTribeWarCancelChecked ?? false;
                }
                else
                {
                    // Reached only when File.Exists returns false. That includes a path that
                    // exists but cannot be accessed, as well as one that does not exist. No
                    // control is changed, so the form keeps showing whatever values it held before
                    // the call.
                    MessageBox.Show("The Game.ini file does not exist.", "File Not Found", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // MessageBox.Show is modal, so this console line is written only after the
                    // user closes the dialog.
                    Console.WriteLine("The Game.ini file does not exist");
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is shown and logged, with no stack trace.
                MessageBox.Show("Error Loading Game.ini " + ex.Message);
                // As in the not-found case, this console line is written only once the dialog is
                // closed. This box has no caption or icon, unlike the warning shown when the file
                // is missing.
                Console.WriteLine("Error Loading Game.ini " + ex.Message);
            }
        }
    }
}
