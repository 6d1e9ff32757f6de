/*
 * Saves the settings entered in the main window into one server profile's GameUserSettings.ini.
 * SaveSettingsToGameUserSettings reads the whole file into an IniFile, sets or removes keys one at
 * a time from the window's text boxes, combo box and check boxes, and then writes the full text
 * back in one call. Every change is made in memory first, so an exception before that final write
 * leaves the file on disk as it was. Most text is copied as typed and float-style multipliers only
 * when they parse. Blank mod lists are removed, and each check box writes a lowercase true or
 * false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net.Http;
using System.Windows;
using FentaTro.Resources;
using Newtonsoft.Json;
using System.Windows.Controls;
using CheckBox = System.Windows.Controls.CheckBox;
using Image = System.Windows.Controls.Image;
using ListBoxItem = System.Windows.Controls.ListBoxItem;
using Path = System.IO.Path;
using MessageBox = System.Windows.MessageBox;

namespace FentaTro
{
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Works directly on the window's controls, so it must run on the UI thread; WPF controls
        /// throw InvalidOperationException when touched from another thread. No exception is caught
        /// here. A missing file or directory from ReadAllText, or a failure in WriteAllText, goes
        /// straight to the caller, and in that case the success message is never shown. The file
        /// must already exist, because nothing here creates it.
        /// </summary>
        private void SaveSettingsToGameUserSettings()
        {
            // The download directory and the profile name together choose which profile's file is
            // edited. Both boxes are read once, so the path stays fixed for the rest of the
            // method.
            string downloadDir = txtDownloadDirectory.Text;
            string profileName = profileNameTextBox.Text;
            // Example: a download directory of D:\Servers and a profile named Main give
            // D:\Servers\profiles\Main\ShooterGame\Saved\Config\WindowsServer\GameUserSettings.ini.
            // Path.Combine inserts separators between the parts, and any part that is itself a
            // rooted path discards everything before it.
            string gameUserSettingsPath = System.IO.Path.Combine(downloadDir, "profiles", profileName, "ShooterGame", "Saved", "Config", "WindowsServer", "GameUserSettings.ini");

            // Read the current GameUserSettings.ini
            string iniContent = System.IO.File.ReadAllText(gameUserSettingsPath);

            // Create an instance of IniFile
            IniFile ini = new IniFile(iniContent);

            // Update the settings
            ini.SetValue("SessionSettings", "SessionName", ini.EncodeSpecialCharacters(serverNameTextBox.Text));
            // MultiHome is written twice. Here it is the address typed under SessionSettings.
            // Further down it is a lowercase true or false flag, driven by the IsMultiHome check
            // box, in a section literally named /MultiHome.
            ini.SetValue("SessionSettings", "MultiHome", MultiHomeIPTextBox.Text);
            // The map name goes in verbatim, with no encoding and no check that it is non-empty.
            ini.SetValue("ServerSettings", "MapName", mapNameTextBox.Text);

            // Handle ActiveMods
            if (string.IsNullOrWhiteSpace(modidTextBox.Text))
            {
                // Whitespace-only text counts as blank. A blank box deletes the key from the
                // ServerSettings dictionary that TryGetSection returns, instead of writing an
                // empty value. When the section or the key is absent, nothing happens. The out
                // variable section is scoped to this if statement, which is why the same name can
                // be declared again for the passive mods.
                if (ini.TryGetSection("ServerSettings", out Dictionary<string, string> section) && section.ContainsKey("ActiveMods"))
                {
                    // Only this one key is dropped; the other ServerSettings entries stay as they
                    // were read from the file.
                    section.Remove("ActiveMods");
                }
            }
            else
            {
                // Any non-blank text is stored under ActiveMods exactly as typed, including
                // leading or trailing spaces.
                ini.SetValue("ServerSettings", "ActiveMods", modidTextBox.Text);
            }

            // Handle PassiveMods
            if (string.IsNullOrWhiteSpace(passiveModID.Text))
            {
                // Same remove-or-write rule as ActiveMods, applied to the key spelled all
                // lowercase as passivemods. That same spelling is used both for the lookup here
                // and for the write below.
                if (ini.TryGetSection("ServerSettings", out Dictionary<string, string> section) && section.ContainsKey("passivemods"))
                {
                    section.Remove("passivemods");
                }
            }
            else
            {
                // Non-blank text is written verbatim, surrounding spaces included.
                ini.SetValue("ServerSettings", "passivemods", passiveModID.Text);
            }

            // The port is stored under SessionSettings, unlike most other server values, which go
            // to ServerSettings.
            ini.SetValue("SessionSettings", "Port", PortNameTextBox.Text);
            // The server, admin and spectator passwords are written as typed. Only SessionName and
            // ClusterDirOverride go through EncodeSpecialCharacters.
            ini.SetValue("ServerSettings", "ServerPassword", serverpassTextBox.Text);
            ini.SetValue("ServerSettings", "ServerAdminPassword", adminpassTextBox.Text);

            // The as cast gives null instead of throwing when nothing is selected or the selected
            // entry is not a ComboBoxItem.
            var selectedItem = CrossPlayOptionComboBox.SelectedItem as ComboBoxItem;
            // Through the null-conditional chain, a missing item or missing content leaves
            // selectedPlatform null. Otherwise it holds the item's content converted to text.
            string selectedPlatform = selectedItem?.Content?.ToString();

            // selectedPlatform can be null at this point, and it is passed to SetValue unchanged.
            ini.SetValue("ServerSettings", "ServerPlatform", selectedPlatform);
            ini.SetValue("ServerSettings", "SpectatorPassword", specpassTextBox.Text);
            // AutoSavePeriodMinutes and the other plain numeric fields in this block have no parse
            // check. Whatever is in the box, blank included, is passed on as the new value.
            ini.SetValue("ServerSettings", "AutoSavePeriodMinutes", autosavetimeTextBox.Text);
            // The message of the day and its duration are kept in their own MessageOfTheDay
            // section.
            ini.SetValue("MessageOfTheDay", "Message", MOTDTextBox.Text);
            ini.SetValue("MessageOfTheDay", "Duration", MOTDDurationTextBox.Text);
            ini.SetValue("ServerSettings", "MaxPlayers", maxplayerTextBox.Text);
            ini.SetValue("ServerSettings", "KickIdlePlayersPeriod", playerIdleKickTextBox.Text);
            // Both list URLs are stored verbatim; nothing here checks that they are well-formed.
            ini.SetValue("ServerSettings", "BanListURL", banListUrLTextBox.Text);
            ini.SetValue("ServerSettings", "BadWordListURL", badWordListTextBox.Text);
            ini.SetValue("ServerSettings", "TributeCharacterExpirationSeconds", overridesurvivoruploadTextBox.Text);
            ini.SetValue("ServerSettings", "TributeItemExpirationSeconds", overrideItemuploadTextBox.Text);
            ini.SetValue("ServerSettings", "TributeDinoExpirationSeconds", overrideDinouploadExpTextBox.Text);
            ini.SetValue("ServerSettings", "MinimumDinoReuploadInterval", overrideDinoreUploadExpTextBox.Text);
            ini.SetValue("ServerSettings", "TribeNameChangeCooldown", TribeNameChangeCooldownTextBox.Text);
            // The tribute expiration times, reupload interval, name-change cooldown and offline
            // PvP interval above are all copied without any parse check.
            ini.SetValue("ServerSettings", "PreventOfflinePvPInterval", PreventOfflinePvPIntervalTextBox.Text);


            // A multiplier is written only when its text parses as a float. When the text is blank
            // or does not parse, nothing is set, so any value already in the file stays as it was.
            // The same rule applies to every guarded multiplier below.
            if (float.TryParse(XPMultiplierTextBox.Text, out float xpMultiplier))
            {
                // The parsed value in xpMultiplier is never used; the original text is what gets
                // written, so 1.50 stays 1.50 rather than becoming 1.5. float.TryParse follows the
                // current culture, so what counts as a valid number depends on the machine's
                // regional settings.
                ini.SetValue("ServerSettings", "XPMultiplier", XPMultiplierTextBox.Text);
            }
            if (float.TryParse(PlayerDamageMultiplierTextBox.Text, out float playerDamageMultiplier))
            {
                ini.SetValue("ServerSettings", "PlayerDamageMultiplier", PlayerDamageMultiplierTextBox.Text);
            }
            if (float.TryParse(PlayerResistanceMultiplierTextBox.Text, out float playerResistanceMultiplier))
            {
                ini.SetValue("ServerSettings", "PlayerResistanceMultiplier", PlayerResistanceMultiplierTextBox.Text);
            }
            if (float.TryParse(PlayerCharacterWaterDrainMultiplierTextBox.Text, out float playerCharacterWaterDrainMultiplier))
            {
                ini.SetValue("ServerSettings", "PlayerCharacterWaterDrainMultiplier", PlayerCharacterWaterDrainMultiplierTextBox.Text);
            }
            if (float.TryParse(PlayerCharacterFoodDrainMultiplierTextBox.Text, out float playerCharacterFoodDrainMultiplier))
            {
                ini.SetValue("ServerSettings", "PlayerCharacterFoodDrainMultiplier", PlayerCharacterFoodDrainMultiplierTextBox.Text);
            }
            if (float.TryParse(PlayerCharacterStaminaDrainMultiplierTextBox.Text, out float playerCharacterStaminaDrainMultiplier))
            {
                ini.SetValue("ServerSettings", "PlayerCharacterStaminaDrainMultiplier", PlayerCharacterStaminaDrainMultiplierTextBox.Text);
            }
            if (float.TryParse(PlayerCharacterHealthRecoveryMultiplierTextBox.Text, out float playerCharacterHealthRecoveryMultiplier))
            {
                ini.SetValue("ServerSettings", "PlayerCharacterHealthRecoveryMultiplier", PlayerCharacterHealthRecoveryMultiplierTextBox.Text);
            }
            if (float.TryParse(NightTimeSpeedScaleTextBox.Text, out float nightTimeSpeedScale))
            {
                ini.SetValue("ServerSettings", "NightTimeSpeedScale", NightTimeSpeedScaleTextBox.Text);
            }
            // These two lines sit outside the parse guard. Unlike the multipliers around them, a
            // blank or non-numeric box is still written through.
            ini.SetValue("ServerSettings", "OxygenSwimSpeedStatMultiplier", OxygenSwimSpeedStatMultiplierTextBox.Text);
            ini.SetValue("ServerSettings", "CustomRecipeEffectivenessMultiplier", CustomRecipeEffectivenessMultiplierTextBox.Text);

            if (float.TryParse(StructureResistanceMultiplierTextBox.Text, out float structureResistanceMultiplier))
            {
                ini.SetValue("ServerSettings", "StructureResistanceMultiplier", StructureResistanceMultiplierTextBox.Text);
            }

            // Both structure limits are unguarded as well and are copied whatever their text.
            ini.SetValue("ServerSettings", "PerPlatformMaxStructuresMultiplier", PerPlatformMaxStructuresMultiplierTextBox.Text);
            ini.SetValue("ServerSettings", "MaxPlatformSaddleStructureLimit", MaxPlatformSaddleStructureLimitTextBox.Text);

            if (float.TryParse(PvEStructureDecayPeriodMultiplierTextBox.Text, out float pveStructureDecayPeriodMultiplier))
            {
                ini.SetValue("ServerSettings", "PvEStructureDecayPeriodMultiplier", PvEStructureDecayPeriodMultiplierTextBox.Text);
            }

            if (float.TryParse(AutoDestroyOldStructuresMultiplierTextBox.Text, out float autoDestroyOldStructuresMultiplier))
            {
                ini.SetValue("ServerSettings", "AutoDestroyOldStructuresMultiplier", AutoDestroyOldStructuresMultiplierTextBox.Text);
            }

            // The pickup times and DinoSpawnWeightMultipliers are also copied without a parse
            // check, so free-form text in DinoSpawnWeightMultipliers is stored exactly as entered.
            ini.SetValue("ServerSettings", "StructurePickupTimeAfterPlacement", StructurePickupTimeAfterPlacementTextBox.Text);
            ini.SetValue("ServerSettings", "StructurePickupHoldDuration", StructurePickupHoldDurationTextBox.Text);
            ini.SetValue("ServerSettings", "DinoSpawnWeightMultipliers", DinoSpawnWeightMultipliersTextBox.Text);

            if (float.TryParse(HarvestAmountMultiplierTextBox.Text, out float harvestAmountMultiplier))
            {
                ini.SetValue("ServerSettings", "HarvestAmountMultiplier", HarvestAmountMultiplierTextBox.Text);
            }

            if (float.TryParse(ResourcesRespawnPeriodMultiplierTextBox.Text, out float resourcesRespawnPeriodMultiplier))
            {
                ini.SetValue("ServerSettings", "ResourcesRespawnPeriodMultiplier", ResourcesRespawnPeriodMultiplierTextBox.Text);
            }
            // This radius follows the same rule as the multipliers.
            if (float.TryParse(ResourceNoReplenishRadiusPlayersTextBox.Text, out float ResourceNoReplenishRadiusPlayers))
            {
                ini.SetValue("ServerSettings", "ResourceNoReplenishRadiusPlayers", ResourceNoReplenishRadiusPlayersTextBox.Text);
            }

            if (float.TryParse(HarvestHealthMultiplierTextBox.Text, out float harvestHealthMultiplier))
            {
                ini.SetValue("ServerSettings", "HarvestHealthMultiplier", HarvestHealthMultiplierTextBox.Text);
            }

            if (float.TryParse(DayCycleSpeedScaleTextBox.Text, out float dayCycleSpeedScale))
            {
                ini.SetValue("ServerSettings", "DayCycleSpeedScale", DayCycleSpeedScaleTextBox.Text);
            }
            if (float.TryParse(DayTimeSpeedScaleTextBox.Text, out float dayTimeSpeedScale))
            {
                ini.SetValue("ServerSettings", "DayTimeSpeedScale", DayTimeSpeedScaleTextBox.Text);
            }
            // The three dino caps are copied as typed, and a blank box is passed on as an empty
            // string.
            ini.SetValue("ServerSettings", "MaxTamedDinos", MaxTamedDinosTextBox.Text);
            ini.SetValue("ServerSettings", "MaxPersonalTamedDinos", MaxPersonalTamedDinosTextBox.Text);
            ini.SetValue("ServerSettings", "MaxTributeDinos", MaxTributeDinosTextBox.Text);

            if (float.TryParse(DinoDamageMultiplierTextBox.Text, out float dinoDamageMultiplier))
            {
                ini.SetValue("ServerSettings", "DinoDamageMultiplier", DinoDamageMultiplierTextBox.Text);
            }
            if (float.TryParse(TamedDinoDamageMultiplierTextBox.Text, out float tamedDinoDamageMultiplier))
            {
                ini.SetValue("ServerSettings", "TamedDinoDamageMultiplier", TamedDinoDamageMultiplierTextBox.Text);
            }
            if (float.TryParse(DinoResistanceMultiplierTextBox.Text, out float dinoResistanceMultiplier))
            {
                ini.SetValue("ServerSettings", "DinoResistanceMultiplier", DinoResistanceMultiplierTextBox.Text);
            }
            if (float.TryParse(TamedDinoResistanceMultiplierTextBox.Text, out float tamedDinoResistanceMultiplier))
            {
                ini.SetValue("ServerSettings", "TamedDinoResistanceMultiplier", TamedDinoResistanceMultiplierTextBox.Text);
            }
            // Torpor drain and saddle structure cost skip the parse guard that the damage and
            // resistance multipliers around them use.
            ini.SetValue("ServerSettings", "TamedDinoTorporDrainMultiplier", TamedDinoTorporDrainMultiplierTextBox.Text);
            ini.SetValue("ServerSettings", "PersonalTamedDinosSaddleStructureCost", PersonalTamedDinosSaddleStructureCostTextBox.Text);

            if (float.TryParse(DinoCharacterFoodDrainMultiplierTextBox.Text, out float dinoCharacterFoodDrainMultiplier))
            {
                ini.SetValue("ServerSettings", "DinoCharacterFoodDrainMultiplier", DinoCharacterFoodDrainMultiplierTextBox.Text);
            }
            if (float.TryParse(DinoCharacterStaminaDrainMultiplierTextBox.Text, out float dinoCharacterStaminaDrainMultiplier))
            {
                ini.SetValue("ServerSettings", "DinoCharacterStaminaDrainMultiplier", DinoCharacterStaminaDrainMultiplierTextBox.Text);
            }
            if (float.TryParse(DinoCharacterHealthRecoveryMultiplierTextBox.Text, out float dinoCharacterHealthRecoveryMultiplier))
            {
                ini.SetValue("ServerSettings", "DinoCharacterHealthRecoveryMultiplier", DinoCharacterHealthRecoveryMultiplierTextBox.Text);
            }

            // From here through PvEDinoDecayPeriodMultiplier, every value is copied without a
            // parse check, the RCON port included.
            ini.SetValue("ServerSettings", "PlatformSaddleBuildAreaBoundsMultiplier", PlatformSaddleBuildAreaBoundsMultiplierTextBox.Text);
            ini.SetValue("ServerSettings", "MaxGateFrameOnSaddles", MaxGateFrameOnSaddlesTextBox.Text);
            ini.SetValue("ServerSettings", "MaxTributeItems", MaxTributeItemsTextBox.Text);
            ini.SetValue("ServerSettings", "RCONPort", RCONPortTextBox.Text);
            ini.SetValue("ServerSettings", "DifficultyOffset", DifficultyOffsetTextBox.Text);
            ini.SetValue("ServerSettings", "PvEDinoDecayPeriodMultiplier", PvEDinoDecayPeriodMultiplierTextBox.Text);

            if (float.TryParse(TamingSpeedMultiplierTextBox.Text, out float tamingSpeedMultiplier))
            {
                ini.SetValue("ServerSettings", "TamingSpeedMultiplier", TamingSpeedMultiplierTextBox.Text);
            }

            // OverrideOfficialDifficulty, the stack size and the three cryopod nerf values are
            // written as typed. No range is applied, so CryopodNerfIncomingDamageMultPercent gets
            // whatever text is in its box.
            ini.SetValue("ServerSettings", "OverrideOfficialDifficulty", OfficialDifficultyTextBox.Text);
            ini.SetValue("ServerSettings", "ItemStackSizeMultiplier", ItemStackSizeMultiplierTextBox.Text);
            ini.SetValue("ServerSettings", "CryopodNerfDuration", CryopodNerfDurationTextBox.Text);
            ini.SetValue("ServerSettings", "CryopodNerfDamageMult", CryopodNerfDamageMultTextBox.Text);
            ini.SetValue("ServerSettings", "CryopodNerfIncomingDamageMultPercent", CryopodNerfIncomingDamageMultPercentTextBox.Text);
            // Like SessionName, the cluster directory goes through EncodeSpecialCharacters before
            // it is stored; clusterid on the next line does not.
            ini.SetValue("CrossARK", "ClusterDirOverride", ini.EncodeSpecialCharacters(ClusterDirOverrideTextBox.Text));
            ini.SetValue("CrossARK", "clusterid", clusteridTextBox.Text);
            // IsChecked is a nullable bool, so comparing it with true turns both unchecked and
            // indeterminate into false. bool.ToString gives True or False, and ToLower turns that
            // into true or false; a checked IsMultiHome box is stored as true. The section name
            // includes the leading slash.
            ini.SetValue("/MultiHome", "MultiHome", (IsMultiHome.IsChecked == true).ToString().ToLower());
            // Every check box from here down uses the same conversion. Each flag key is passed to
            // SetValue on every save, whatever state its box is in, unlike the guarded
            // multipliers.
            ini.SetValue("ServerSettings", "EnableCryopodNerf", (CryoPodNerfCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "EnableCryoSicknessPVE", (EnableCryoSicknessPVECheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "bForceCanRideFliers", (bForceCanRideFliersCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "bFilterCharacterNames", (bFilterCharacterNamesCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "bFilterTribeNames", (bFilterTribeNamesCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "bFilterChat", (bFilterChatCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "AdminLogging", (AdminLoggingCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "TribeLogDestroyedEnemyStructures", (TribeLogDestroyedEnemyStructuresCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "AllowHideDamageSourceFromLogs", (AllowHideDamageSourceFromLogsCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "PreventTribeAlliances", (PreventTribeAlliancesCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "PreventOfflinePvP", (PreventOfflinePvPCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "globalVoiceChat", (globalVoiceChatCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "ProximityChat", (ProximityChatCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "AlwaysNotifyPlayerLeft", (AlwaysNotifyPlayerLeftCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "DontAlwaysNotifyPlayerJoined", (DontAlwaysNotifyPlayerJoinedCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "ServerCrosshair", (ServerCrosshairCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "ServerForceNoHUD", (ServerForceNoHUDCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "ShowMapPlayerLocation", (ShowMapPlayerLocationCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "AllowThirdPersonPlayer", (AllowThirdPersonPlayerCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "ShowFloatingDamageText", (ShowFloatingDamageTextCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "AllowHitMarkers", (AllowHitMarkersCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "EnablePvPGamma", (EnablePvPGammaCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "DisablePvEGamma", (DisablePvEGammaCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "IgnoreLimitMaxStructuresInRangeTypeFlag", (IgnoreLimitMaxStructuresInRangeTypeFlagCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "PvPStructureDecay", (PvPStructureDecayCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "OverrideStructurePlatformPrevention", (OverrideStructurePlatformPreventionCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "PvEAllowStructuresAtSupplyDrops", (PvEAllowStructuresAtSupplyDropsCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "DisableStructureDecayPvE", (DisableStructureDecayPvECheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "OnlyAutoDestroyCoreStructures", (OnlyAutoDestroyCoreStructuresCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "OnlyDecayUnsnappedCoreStructures", (OnlyDecayUnsnappedCoreStructuresCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "FastDecayUnsnappedCoreStructures", (FastDecayUnsnappedCoreStructuresCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "ForceAllStructureLocking", (ForceAllStructureLockingCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "AlwaysAllowStructurePickup", (AlwaysAllowStructurePickupCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "ClampResourceHarvestDamage", (ClampResourceHarvestDamageCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "UseOptimizedHarvestingHealth", (UseOptimizedHarvestingHealthCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "DisableWeatherFog", (DisableWeatherFogCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "ClampItemSpoilingTimes", (ClampItemSpoilingTimesCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "ForceAllowCaveFlyers", (ForceAllowCaveFlyersCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "DisableDinoDecayPvE", (DisableDinoDecayPvECheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "bPvPDinoDecay", (bPvPDinoDecayCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "PreventMateBoost", (PreventMateBoostCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "AllowFlyingStaminaRecovery", (AllowFlyingStaminaRecoveryCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "AllowMultipleAttachedC4", (AllowMultipleAttachedC4CheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "AutoDestroyDecayedDinos", (AutoDestroyDecayedDinosCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "ServerHardcore", (ServerHardcoreCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "serverPVE", (serverPVECheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "AllowCaveBuildingPvE", (AllowCaveBuildingPvECheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "AllowCaveBuildingPvP", (AllowCaveBuildingPvPCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "EnableExtraStructurePreventionVolumes", (EnableExtraStructurePreventionVolumesCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "DisableCustomFoldersInTributeInventories", (DisableCustomFoldersInTributeInventoriesCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "AllowCrateSpawnsOnTopOfStructures", (AllowCrateSpawnsOnTopOfStructuresCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "RandomSupplyCratePoints", (RandomSupplyCratePointsCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "PreventSpawnAnimations", (PreventSpawnAnimationsCheckBox.IsChecked == true).ToString().ToLower());
            // The tribute download and upload flags are each set from their own box alone; none of
            // them depends on another.
            ini.SetValue("ServerSettings", "noTributeDownloads", (noTributeDownloadsCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "PreventDownloadSurvivors", (PreventDownloadSurvivorsCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "PreventDownloadItems", (PreventDownloadItemsCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "PreventDownloadDinos", (PreventDownloadDinosCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "CrossARKAllowForeignDinoDownloads", (CrossARKAllowForeignDinoDownloadsCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "PreventUploadSurvivors", (PreventUploadSurvivorsCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "PreventUploadItems", (PreventUploadItemsCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "PreventUploadDinos", (PreventUploadDinosCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "PreventDiseases", (PreventDiseasesCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "NonPermanentDiseases", (NonPermanentDiseasesCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "RCONEnabled", (RCONEnabledCheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "AllowFlyerCarryPvE", (AllowFlyerCarryPvECheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "AllowRaidDinoFeeding", (AllowRaidDinoFeedingCheckBox.IsChecked == true).ToString().ToLower());
            // These two control names carry an underscore before CheckBox, but the keys written
            // are DisableCryopodEnemyCheck and DisableCryopodFridgeRequirement.
            ini.SetValue("ServerSettings", "DisableCryopodEnemyCheck", (DisableCryopodEnemyCheck_CheckBox.IsChecked == true).ToString().ToLower());
            ini.SetValue("ServerSettings", "DisableCryopodFridgeRequirement", (DisableCryopodFridgeRequirement_CheckBox.IsChecked == true).ToString().ToLower());

            // Write the updated content back to the file
            System.IO.File.WriteAllText(gameUserSettingsPath, ini.ToString());

            // Reached only when WriteAllText finished without throwing. MessageBox.Show is modal
            // and blocks this method until the user closes it, so the console line runs only after
            // the dialog is dismissed.
            MessageBox.Show("Changes To GameUserSettings.ini Made Successfully!");
            // Writes the same outcome to standard output once the dialog has closed.
            Console.WriteLine("Changes Saved To GameUserSettings.ini Made Successfully!");

        }
    }
}
