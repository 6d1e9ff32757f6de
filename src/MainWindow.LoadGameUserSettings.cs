/*
 * Fills the server-settings window from one profile's GameUserSettings.ini. The method builds the
 * file path from the download-directory and profile-name boxes, parses the whole file with
 * IniFile, then copies values into text boxes, a combo box and check boxes in a fixed order. Text
 * values go in as read, with many multiplier boxes given a fallback when the value is empty; flags
 * go through StringExtensions.ToBoolean. Two boxes are inputs and the rest are outputs, so the
 * directory and profile name must be set before the call.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using FentaTro.Resources;
using System.Net.Http;
using System.IO.Compression;
using Newtonsoft.Json.Linq;
using System.Windows.Shell;

namespace FentaTro
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Loads every setting it knows from the profile's GameUserSettings.ini into the window's
        /// controls, one key per control. Controls are written one at a time. If anything throws
        /// partway, the controls already written keep their new values and the rest keep what they
        /// showed before. No control is cleared beforehand, so a key whose lookup yields the same
        /// text as before leaves no visible change.
        /// </summary>
        private void LoadAllGUSContent()
        {
            // One handler covers the whole load: path building, file read, parsing and every
            // control assignment. A failure at any step stops the remaining assignments and goes
            // to the catch at the end of the method, except for the raid-feeding flag, which has
            // its own handler.
            try
            {
                // The download-directory box is the root of all profiles. Its text is used as
                // typed, with no trimming or check that the folder exists; File.Exists below is
                // what rejects a bad root.
                string profilesDirectory = txtDownloadDirectory.Text;

                // The profile name selects the subfolder under "profiles". Path.Combine skips
                // zero-length segments, so an empty name resolves to profiles\ShooterGame\... with
                // no profile folder in the path. A rooted name would replace everything combined
                // before it.
                string profilename = profileNameTextBox.Text;
                // Example: a directory of C:\Servers and a profile of Main give
                // C:\Servers\profiles\Main\ShooterGame\Saved\Config\WindowsServer\GameUserSettings.ini.
                // Only this fixed layout under the profile is searched.
                string gameUserSettingsFilePath = System.IO.Path.Combine(profilesDirectory, "profiles", profilename, "ShooterGame", "Saved", "Config", "WindowsServer", "GameUserSettings.ini");

                // File.Exists returns false rather than throwing for a missing file, an empty path
                // or a path it cannot check. All of those go to the "does not exist" warning
                // branch, not to the error message.
                if (File.Exists(gameUserSettingsFilePath))
                {
                    // The whole file is read into one string and parsed once. Every lookup below
                    // queries this in-memory copy, so a change made to the file during the load is
                    // not seen. A read error such as a locked file throws here and reaches the
                    // outer catch before any control has changed.
                    var iniFile = new IniFile(File.ReadAllText(gameUserSettingsFilePath));

                    // Load settings into the UI
                    serverNameTextBox.Text = iniFile.GetValueWithSpecialHandling("SessionSettings", "SessionName");
                    // Plain GetValue lookups by section and key. The result goes straight into the
                    // box with no trimming, parsing or range check, so text such as "abc" in a
                    // numeric field is shown as it is.
                    mapNameTextBox.Text = iniFile.GetValue("ServerSettings", "MapName");
                    modidTextBox.Text = iniFile.GetValue("ServerSettings", "ActiveMods");
                    passiveModID.Text = iniFile.GetValue("ServerSettings", "passivemods");
                    // The port is read from SessionSettings, not ServerSettings; the section name
                    // must match the file exactly for the lookup to find it.
                    PortNameTextBox.Text = iniFile.GetValue("SessionSettings", "Port");
                    // The server, admin and spectator passwords are copied into plain text boxes
                    // as stored in the file.
                    serverpassTextBox.Text = iniFile.GetValue("ServerSettings", "ServerPassword");
                    adminpassTextBox.Text = iniFile.GetValue("ServerSettings", "ServerAdminPassword");
                    specpassTextBox.Text = iniFile.GetValue("ServerSettings", "SpectatorPassword");
                    // This MultiHome text comes from SessionSettings. The IsMultiHome check box
                    // further down reads a key of the same name from a section written as
                    // "/MultiHome", so the two controls can show values from different places.
                    MultiHomeIPTextBox.Text = iniFile.GetValue("SessionSettings", "MultiHome");
                    autosavetimeTextBox.Text = iniFile.GetValue("ServerSettings", "AutoSavePeriodMinutes");
                    MOTDTextBox.Text = iniFile.GetValue("MessageOfTheDay", "Message");
                    MOTDDurationTextBox.Text = iniFile.GetValue("MessageOfTheDay", "Duration");
                    ItemStackSizeMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "ItemStackSizeMultiplier");

                    // The stored platform string is matched against the combo box's item captions
                    // in the loop that follows.
                    var crossPlayOption = iniFile.GetValue("ServerSettings", "ServerPlatform");

                    // The cast assumes every item in the combo box is a ComboBoxItem. A different
                    // item type would throw InvalidCastException and end the load at this point.
                    foreach (ComboBoxItem item in CrossPlayOptionComboBox.Items)
                    {
                        // The comparison is exact and case-sensitive on the caption text. If no
                        // caption equals the stored value, including when the value is empty, the
                        // loop ends without a match and the previous selection stays. An item
                        // whose Content is null would throw here.
                        if (item.Content.ToString() == crossPlayOption)
                        {
                            CrossPlayOptionComboBox.SelectedItem = item;
                            // Stops at the first match, so if two items had the same caption, the
                            // earlier one is selected.
                            break;
                        }
                    }

                    maxplayerTextBox.Text = iniFile.GetValue("ServerSettings", "MaxPlayers");
                    playerIdleKickTextBox.Text = iniFile.GetValue("ServerSettings", "KickIdlePlayersPeriod");
                    banListUrLTextBox.Text = iniFile.GetValue("ServerSettings", "BanListURL");
                    badWordListTextBox.Text = iniFile.GetValue("ServerSettings", "BadWordListURL");
                    // IsChecked takes whatever ToBoolean returns for the raw RCONEnabled text, so
                    // the box's state depends entirely on that conversion.
                    RCONEnabledCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "RCONEnabled"));
                    RCONPortTextBox.Text = iniFile.GetValue("ServerSettings", "RCONPort");
                    // The four tribute and reupload override values are time values kept as raw
                    // text, with no unit conversion.
                    overridesurvivoruploadTextBox.Text = iniFile.GetValue("ServerSettings", "TributeCharacterExpirationSeconds");
                    overrideItemuploadTextBox.Text = iniFile.GetValue("ServerSettings", "TributeItemExpirationSeconds");
                    overrideDinouploadExpTextBox.Text = iniFile.GetValue("ServerSettings", "TributeDinoExpirationSeconds");
                    overrideDinoreUploadExpTextBox.Text = iniFile.GetValue("ServerSettings", "MinimumDinoReuploadInterval");
                    TribeNameChangeCooldownTextBox.Text = iniFile.GetValue("ServerSettings", "TribeNameChangeCooldown");
                    PreventOfflinePvPIntervalTextBox.Text = iniFile.GetValue("ServerSettings", "PreventOfflinePvPInterval");
                    XPMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "XPMultiplier");
                    // Fallback pattern used for many multipliers: when the lookup yields an empty
                    // string, the box shows "1". Example: a missing or blank XPMultiplier shows
                    // "1", and "2.5" stays "2.5". The check compares only with "", so a value of
                    // spaces is kept as it is.
                    if (XPMultiplierTextBox.Text == "")
                    {
                        XPMultiplierTextBox.Text = "1";
                    }
                    OxygenSwimSpeedStatMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "OxygenSwimSpeedStatMultiplier");
                    CustomRecipeEffectivenessMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "CustomRecipeEffectivenessMultiplier");
                    PerPlatformMaxStructuresMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "PerPlatformMaxStructuresMultiplier");
                    MaxPlatformSaddleStructureLimitTextBox.Text = iniFile.GetValue("ServerSettings", "MaxPlatformSaddleStructureLimit");
                    AutoDestroyOldStructuresMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "AutoDestroyOldStructuresMultiplier");
                    // This multiplier falls back to "0", not the "1" used by the other
                    // multipliers.
                    if (AutoDestroyOldStructuresMultiplierTextBox.Text == "")
                    {
                        AutoDestroyOldStructuresMultiplierTextBox.Text = "0";
                    }
                    StructurePickupTimeAfterPlacementTextBox.Text = iniFile.GetValue("ServerSettings", "StructurePickupTimeAfterPlacement");
                    StructurePickupHoldDurationTextBox.Text = iniFile.GetValue("ServerSettings", "StructurePickupHoldDuration");
                    // The spawn-weight multipliers value is a compound string and is copied whole,
                    // without being parsed or checked.
                    DinoSpawnWeightMultipliersTextBox.Text = iniFile.GetValue("ServerSettings", "DinoSpawnWeightMultipliers");
                    MaxTamedDinosTextBox.Text = iniFile.GetValue("ServerSettings", "MaxTamedDinos");
                    MaxPersonalTamedDinosTextBox.Text = iniFile.GetValue("ServerSettings", "MaxPersonalTamedDinos");
                    MaxTributeDinosTextBox.Text = iniFile.GetValue("ServerSettings", "MaxTributeDinos");
                    TamedDinoTorporDrainMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "TamedDinoTorporDrainMultiplier");
                    PersonalTamedDinosSaddleStructureCostTextBox.Text = iniFile.GetValue("ServerSettings", "PersonalTamedDinosSaddleStructureCost");
                    PlatformSaddleBuildAreaBoundsMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "PlatformSaddleBuildAreaBoundsMultiplier");
                    MaxGateFrameOnSaddlesTextBox.Text = iniFile.GetValue("ServerSettings", "MaxGateFrameOnSaddles");
                    MaxTributeItemsTextBox.Text = iniFile.GetValue("ServerSettings", "MaxTributeItems");
                    // DifficultyOffset has no fallback, so an empty value leaves the box empty.
                    // OverrideOfficialDifficulty further down is handled the same way.
                    DifficultyOffsetTextBox.Text = iniFile.GetValue("ServerSettings", "DifficultyOffset");
                    DinoCharacterFoodDrainMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "DinoCharacterFoodDrainMultiplier");
                    // From here on, most damage, resistance, drain, recovery, harvest and
                    // time-scale values use the same empty-to-"1" fallback. Each follows directly
                    // after its own lookup, so the default is applied before the next key is read.
                    if (DinoCharacterFoodDrainMultiplierTextBox.Text == "")
                    {
                        DinoCharacterFoodDrainMultiplierTextBox.Text = "1";
                    }
                    PvEDinoDecayPeriodMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "PvEDinoDecayPeriodMultiplier");
                    PlayerDamageMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "PlayerDamageMultiplier");
                    if (PlayerDamageMultiplierTextBox.Text == "")
                    {
                        PlayerDamageMultiplierTextBox.Text = "1";
                    }
                    PlayerResistanceMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "PlayerResistanceMultiplier");
                    if (PlayerResistanceMultiplierTextBox.Text == "")
                    {
                        PlayerResistanceMultiplierTextBox.Text = "1";
                    }
                    PlayerCharacterWaterDrainMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "PlayerCharacterWaterDrainMultiplier");
                    if (PlayerCharacterWaterDrainMultiplierTextBox.Text == "")
                    {
                        PlayerCharacterWaterDrainMultiplierTextBox.Text = "1";
                    }
                    PlayerCharacterFoodDrainMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "PlayerCharacterFoodDrainMultiplier");
                    if (PlayerCharacterFoodDrainMultiplierTextBox.Text == "")
                    {
                        PlayerCharacterFoodDrainMultiplierTextBox.Text = "1";
                    }
                    PlayerCharacterStaminaDrainMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "PlayerCharacterStaminaDrainMultiplier");
                    if (PlayerCharacterStaminaDrainMultiplierTextBox.Text == "")
                    {
                        PlayerCharacterStaminaDrainMultiplierTextBox.Text = "1";
                    }
                    PlayerCharacterHealthRecoveryMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "PlayerCharacterHealthRecoveryMultiplier");
                    if (PlayerCharacterHealthRecoveryMultiplierTextBox.Text == "")
                    {
                        PlayerCharacterHealthRecoveryMultiplierTextBox.Text = "1";
                    }
                    DinoDamageMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "DinoDamageMultiplier");
                    if (DinoDamageMultiplierTextBox.Text == "")
                    {
                        DinoDamageMultiplierTextBox.Text = "1";
                    }
                    TamedDinoDamageMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "TamedDinoDamageMultiplier");
                    if (TamedDinoDamageMultiplierTextBox.Text == "")
                    {
                        TamedDinoDamageMultiplierTextBox.Text = "1";
                    }
                    DinoResistanceMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "DinoResistanceMultiplier");
                    if (DinoResistanceMultiplierTextBox.Text == "")
                    {
                        DinoResistanceMultiplierTextBox.Text = "1";
                    }
                    // TamedDinoResistanceMultiplier has no empty check after it, so a missing
                    // value leaves this box blank instead of "1".
                    TamedDinoResistanceMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "TamedDinoResistanceMultiplier");
                    DinoCharacterStaminaDrainMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "DinoCharacterStaminaDrainMultiplier");
                    if (DinoCharacterStaminaDrainMultiplierTextBox.Text == "")
                    {
                        DinoCharacterStaminaDrainMultiplierTextBox.Text = "1";
                    }
                    DinoCharacterHealthRecoveryMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "DinoCharacterHealthRecoveryMultiplier");
                    if (DinoCharacterHealthRecoveryMultiplierTextBox.Text == "")
                    {
                        DinoCharacterHealthRecoveryMultiplierTextBox.Text = "1";
                    }
                    HarvestAmountMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "HarvestAmountMultiplier");
                    if (HarvestAmountMultiplierTextBox.Text == "")
                    {
                        HarvestAmountMultiplierTextBox.Text = "1";
                    }
                    ResourcesRespawnPeriodMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "ResourcesRespawnPeriodMultiplier");
                    if (ResourcesRespawnPeriodMultiplierTextBox.Text == "")
                    {
                        ResourcesRespawnPeriodMultiplierTextBox.Text = "1";
                    }
                    // The no-replenish radius also falls back to "1" when empty, through the same
                    // check as the multipliers.
                    ResourceNoReplenishRadiusPlayersTextBox.Text = iniFile.GetValue("ServerSettings", "ResourceNoReplenishRadiusPlayers");
                    if (ResourceNoReplenishRadiusPlayersTextBox.Text == "")
                    {
                        ResourceNoReplenishRadiusPlayersTextBox.Text = "1";
                    }
                    HarvestHealthMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "HarvestHealthMultiplier");
                    if (HarvestHealthMultiplierTextBox.Text == "")
                    {
                        HarvestHealthMultiplierTextBox.Text = "1";
                    }
                    // The three speed-scale values are each defaulted on their own, so a file that
                    // sets only DayTimeSpeedScale still shows "1" for the cycle and night scales.
                    DayCycleSpeedScaleTextBox.Text = iniFile.GetValue("ServerSettings", "DayCycleSpeedScale");
                    if (DayCycleSpeedScaleTextBox.Text == "")
                    {
                        DayCycleSpeedScaleTextBox.Text = "1";
                    }
                    DayTimeSpeedScaleTextBox.Text = iniFile.GetValue("ServerSettings", "DayTimeSpeedScale");
                    if (DayTimeSpeedScaleTextBox.Text == "")
                    {
                        DayTimeSpeedScaleTextBox.Text = "1";
                    }
                    NightTimeSpeedScaleTextBox.Text = iniFile.GetValue("ServerSettings", "NightTimeSpeedScale");
                    if (NightTimeSpeedScaleTextBox.Text == "")
                    {
                        NightTimeSpeedScaleTextBox.Text = "1";
                    }
                    // The cluster directory uses the same special-handling lookup as the session
                    // name, not plain GetValue. The cluster id below uses GetValue with the key
                    // spelled in lower case as written.
                    ClusterDirOverrideTextBox.Text = iniFile.GetValueWithSpecialHandling("CrossARK", "ClusterDirOverride");
                    clusteridTextBox.Text = iniFile.GetValue("CrossARK", "clusterid");
                    // The three cryopod nerf values have no fallback. Empty stays empty, even
                    // though the nerf flag itself is loaded further down.
                    CryopodNerfDurationTextBox.Text = iniFile.GetValue("ServerSettings", "CryopodNerfDuration");
                    CryopodNerfDamageMultTextBox.Text = iniFile.GetValue("ServerSettings", "CryopodNerfDamageMult");
                    CryopodNerfIncomingDamageMultPercentTextBox.Text = iniFile.GetValue("ServerSettings", "CryopodNerfIncomingDamageMultPercent");
                    // Structure resistance, PvE structure decay and taming speed return to the
                    // empty-to-"1" fallback pattern.
                    StructureResistanceMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "StructureResistanceMultiplier");
                    if (StructureResistanceMultiplierTextBox.Text == "")
                    {
                        StructureResistanceMultiplierTextBox.Text = "1";
                    }
                    PvEStructureDecayPeriodMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "PvEStructureDecayPeriodMultiplier");
                    if (PvEStructureDecayPeriodMultiplierTextBox.Text == "")
                    {
                        PvEStructureDecayPeriodMultiplierTextBox.Text = "1";
                    }
                    TamingSpeedMultiplierTextBox.Text = iniFile.GetValue("ServerSettings", "TamingSpeedMultiplier");
                    if (TamingSpeedMultiplierTextBox.Text == "")
                    {
                        TamingSpeedMultiplierTextBox.Text = "1";
                    }
                    // The official-difficulty override is copied without a default, so an empty
                    // value shows an empty box.
                    OfficialDifficultyTextBox.Text = iniFile.GetValue("ServerSettings", "OverrideOfficialDifficulty");

                    // Checkbox Section
                    AdminLoggingCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "AdminLogging"));
                    AdminLoggingCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "AdminLogging"));
                    // Each of these flags reads the raw text from ServerSettings and assigns
                    // ToBoolean's result straight to IsChecked. An exception from any one of them
                    // skips every later assignment, apart from the one guarded separately below.
                    TribeLogDestroyedEnemyStructuresCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "TribeLogDestroyedEnemyStructures"));
                    AllowHideDamageSourceFromLogsCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "AllowHideDamageSourceFromLogs"));
                    PreventTribeAlliancesCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "PreventTribeAlliances"));
                    PreventOfflinePvPCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "PreventOfflinePvP"));
                    globalVoiceChatCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "globalVoiceChat"));
                    ProximityChatCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "ProximityChat"));
                    AlwaysNotifyPlayerLeftCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "AlwaysNotifyPlayerLeft"));
                    // This key is a negative flag ("DontAlways..."), and its box is checked when
                    // the stored value converts to true, with no inversion.
                    DontAlwaysNotifyPlayerJoinedCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "DontAlwaysNotifyPlayerJoined"));
                    ServerCrosshairCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "ServerCrosshair"));
                    ServerForceNoHUDCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "ServerForceNoHUD"));
                    ShowMapPlayerLocationCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "ShowMapPlayerLocation"));
                    AllowThirdPersonPlayerCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "AllowThirdPersonPlayer"));
                    ShowFloatingDamageTextCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "ShowFloatingDamageText"));
                    AllowHitMarkersCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "AllowHitMarkers"));
                    EnablePvPGammaCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "EnablePvPGamma"));
                    DisablePvEGammaCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "DisablePvEGamma"));
                    IgnoreLimitMaxStructuresInRangeTypeFlagCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "IgnoreLimitMaxStructuresInRangeTypeFlag"));
                    PvPStructureDecayCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "PvPStructureDecay"));
                    OverrideStructurePlatformPreventionCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "OverrideStructurePlatformPrevention"));
                    PvEAllowStructuresAtSupplyDropsCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "PvEAllowStructuresAtSupplyDrops"));
                    DisableStructureDecayPvECheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "DisableStructureDecayPvE"));
                    OnlyAutoDestroyCoreStructuresCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "OnlyAutoDestroyCoreStructures"));
                    OnlyDecayUnsnappedCoreStructuresCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "OnlyDecayUnsnappedCoreStructures"));
                    FastDecayUnsnappedCoreStructuresCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "FastDecayUnsnappedCoreStructures"));
                    ForceAllStructureLockingCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "ForceAllStructureLocking"));
                    AlwaysAllowStructurePickupCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "AlwaysAllowStructurePickup"));
                    ClampResourceHarvestDamageCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "ClampResourceHarvestDamage"));
                    UseOptimizedHarvestingHealthCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "UseOptimizedHarvestingHealth"));
                    DisableWeatherFogCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "DisableWeatherFog"));
                    ClampItemSpoilingTimesCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "ClampItemSpoilingTimes"));
                    ForceAllowCaveFlyersCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "ForceAllowCaveFlyers"));
                    DisableDinoDecayPvECheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "DisableDinoDecayPvE"));
                    // Key names beginning with "b" are looked up with that prefix as written. The
                    // file must use the same spelling for the lookup to match.
                    bPvPDinoDecayCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "bPvPDinoDecay"));
                    PreventMateBoostCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "PreventMateBoost"));
                    AllowFlyingStaminaRecoveryCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "AllowFlyingStaminaRecovery"));
                    AllowMultipleAttachedC4CheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "AllowMultipleAttachedC4"));
                    AutoDestroyDecayedDinosCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "AutoDestroyDecayedDinos"));
                    ServerHardcoreCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "ServerHardcore"));
                    serverPVECheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "serverPVE"));
                    AllowCaveBuildingPvECheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "AllowCaveBuildingPvE"));
                    AllowCaveBuildingPvPCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "AllowCaveBuildingPvP"));
                    EnableExtraStructurePreventionVolumesCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "EnableExtraStructurePreventionVolumes"));
                    DisableCustomFoldersInTributeInventoriesCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "DisableCustomFoldersInTributeInventories"));
                    AllowCrateSpawnsOnTopOfStructuresCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "AllowCrateSpawnsOnTopOfStructures"));
                    RandomSupplyCratePointsCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "RandomSupplyCratePoints"));
                    PreventSpawnAnimationsCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "PreventSpawnAnimations"));
                    // The download and upload restriction flags are set one per key, with no link
                    // between them in this method. For example, checking noTributeDownloads does
                    // not change the three PreventDownload boxes.
                    noTributeDownloadsCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "noTributeDownloads"));
                    PreventDownloadSurvivorsCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "PreventDownloadSurvivors"));
                    PreventDownloadItemsCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "PreventDownloadItems"));
                    PreventDownloadDinosCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "PreventDownloadDinos"));
                    CrossARKAllowForeignDinoDownloadsCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "CrossARKAllowForeignDinoDownloads"));
                    PreventUploadSurvivorsCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "PreventUploadSurvivors"));
                    PreventUploadItemsCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "PreventUploadItems"));
                    PreventUploadDinosCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "PreventUploadDinos"));
                    PreventDiseasesCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "PreventDiseases"));
                    NonPermanentDiseasesCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "NonPermanentDiseases"));
                    DisableCryopodEnemyCheck_CheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "DisableCryopodEnemyCheck"));
                    DisableCryopodFridgeRequirement_CheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "DisableCryopodFridgeRequirement"));
                    AllowFlyerCarryPvECheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "AllowFlyerCarryPvE"));
                    bForceCanRideFliersCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "bForceCanRideFliers"));
                    // Reads "MultiHome" from a section written as "/MultiHome", not from
                    // SessionSettings, where the text box above got its value.
                    IsMultiHome.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("/MultiHome", "MultiHome"));
                    CryoPodNerfCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "EnableCryopodNerf"));
                    // Only this flag has its own handler. If its conversion throws, the error is
                    // written to the console and the load continues, so the three chat and name
                    // filter flags and the cryo-sickness flag after it still get set. Without this
                    // handler, the same error would end the load before them.
                    try
                    {
                        AllowRaidDinoFeedingCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "AllowRaidDinoFeeding"));
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error converting AllowRaidDinoFeedingCheckBox value: " + ex.Message);
                    }
                    // These last flags have no local handler, so an exception from any of them
                    // goes to the outer catch.
                    bFilterChatCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "bFilterChat"));
                    bFilterTribeNamesCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "bFilterTribeNames"));
                    bFilterCharacterNamesCheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "bFilterCharacterNames"));
                    EnableCryoSicknessPVECheckBox.IsChecked = StringExtensions.ToBoolean(iniFile.GetValue("ServerSettings", "EnableCryoSicknessPVE"));
                }
                else
                {
                    // A missing file leaves every control unchanged and tells the user through a
                    // warning box. The console line repeats the message for anything reading
                    // standard output.
                    MessageBox.Show("The GameUserSettings.ini file does not exist.", "File Not Found", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Console.WriteLine("The GameUserSettings.ini file does not exist");
                }
            }
            catch (Exception ex)
            {
                // InvalidOperationException is swallowed with no message or log, so a load that
                // stops for this reason looks like a normal return while showing a mix of new and
                // old values.
                if (ex is InvalidOperationException)
                {
                    // Ignore the error silently
                }
                else
                {
                    // Any other exception is shown with its message. The load stops at the failing
                    // step, and controls written before it keep their new values.
                    MessageBox.Show("Error loading GameUserSettings.ini: " + ex.Message);
                }
            }
        }
    }
}
