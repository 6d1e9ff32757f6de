/*
 * Writes the settings editor's values into a server profile's Game.ini, runs remote console
 * commands through an external mcrcon executable, and starts or toggles a server shutdown.
 * saveSettingsToGameSettings loads the whole file into an IniFile, rewrites each key from a text
 * box or check box, and saves the serialized text back in one write. ExecuteRconCommandAsync moves
 * the blocking ExecuteCommand onto a worker thread, and ExecuteCommand quotes the host and
 * password through QuoteArgument, starts mcrcon and gathers its filtered output. shutdownClick
 * shares the isShutdownRunning and isCancellationRequested flags with ShutdownServerTask, so both
 * sides must keep to the same meaning of those flags.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DSharpPlus;
using DSharpPlus.CommandsNext;
using DSharpPlus.CommandsNext.Attributes;
using DSharpPlus.Entities;
using Newtonsoft.Json;
using System.IO.Compression;
using MessageBox = System.Windows.MessageBox;
using System.Windows.Media;
using FentaTro.Resources;
using Color = System.Windows.Media.Color;
using Brushes = System.Windows.Media.Brushes;
using Path = System.IO.Path;


namespace FentaTro
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Nothing here catches exceptions. A missing Game.ini or an unreadable path makes
        /// File.ReadAllText throw to the caller before any change is made. Because all edits happen
        /// in memory and are written in a single WriteAllText call, a failure partway through
        /// leaves the file on disk unchanged.
        /// </summary>
        private void saveSettingsToGameSettings()
        {

            // Both path parts come straight from the text boxes without checks. Path.Combine
            // leaves out zero-length parts, so an empty profile name gives
            // root\profiles\ShooterGame\... rather than an error.
            string userRootDirectory = txtDownloadDirectory.Text;
            string profileName = profileNameTextBox.Text;

            // With root D:\Srv and profile Main this resolves to
            // D:\Srv\profiles\Main\ShooterGame\Saved\Config\WindowsServer\Game.ini.
            string gameSettingsPath = Path.Combine(userRootDirectory, "profiles", profileName, "ShooterGame", "Saved", "Config", "WindowsServer", "Game.ini"); 
            // The file is parsed from its full text, and keys this method does not set keep
            // whatever values the parsed text gave them when ToString writes the file back.
            IniFile iniFile = new IniFile(File.ReadAllText(gameSettingsPath));
            // Every key below except XPMultiplier is written under this section string.
            var shootergamemode = "/script/shootergame.shootergamemode";

            // Wild Creatures Settings
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_DinoWild[0]", WildHealth.Text);
            // Only indexes 0, 1, 3, 4, 7, 8 and 9 are written for wild creatures. Entries 2, 5 and
            // 6 keep whatever the file already held. Text is copied as typed, so a non-numeric or
            // empty box is saved as is.
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_DinoWild[1]", WildStamina.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_DinoWild[3]", WildOxygen.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_DinoWild[4]", WildFood.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_DinoWild[7]", WildWeight.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_DinoWild[8]", WildDamage.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_DinoWild[9]", WildSpeed.Text);

            // Tamed Creatures Settings
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_DinoTamed[0]", TamedHealth.Text);
            // The tamed, tamed-add and tamed-affinity groups use the same index set as the wild
            // group, 0, 1, 3, 4, 7, 8 and 9, so each text box maps to the same stat slot across
            // the four groups.
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_DinoTamed[1]", TamedStamina.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_DinoTamed[3]", TamedOxygen.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_DinoTamed[4]", TamedFood.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_DinoTamed[7]", TamedWeight.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_DinoTamed[8]", TamedDamage.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_DinoTamed[9]", TamedSpeed.Text);

            // Tamed Add
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Tamed_Add[0]", TamedAddHealth.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Tamed_Add[1]", TamedAddStamina.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Tamed_Add[3]", TamedAddOxygen.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Tamed_Add[4]", TamedAddFood.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Tamed_Add[7]", TamedAddWeight.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Tamed_Add[8]", TamedAddDamage.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Tamed_Add[9]", TamedAddSpeed.Text);

            // Tamed Affinity
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Tamed_Affinity[0]", TamedAffinityHealth.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Tamed_Affinity[1]", TamedAffinityStamina.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Tamed_Affinity[3]", TamedAffinityOxygen.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Tamed_Affinity[4]", TamedAffinityFood.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Tamed_Affinity[7]", TamedAffinityWeight.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Tamed_Affinity[8]", TamedAffinityDamage.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Tamed_Affinity[9]", TamedAffinitySpeed.Text);

            // Item Stats Clamps
            iniFile.SetValue(shootergamemode, "ItemStatClamps[0]", ItemStatClampsQualityTextBox.Text);
            // Unlike the creature groups, item clamps fill every index from 0 through 7, so all
            // eight slots are overwritten on each save.
            iniFile.SetValue(shootergamemode, "ItemStatClamps[1]", ItemStatClampsArmourTextBox.Text);
            iniFile.SetValue(shootergamemode, "ItemStatClamps[2]", ItemStatClampsDurabilityTextBox.Text);
            iniFile.SetValue(shootergamemode, "ItemStatClamps[3]", ItemStatClampsWeaponDMGTextBox.Text);
            iniFile.SetValue(shootergamemode, "ItemStatClamps[4]", ItemStatClampsClipAmmoTextBox.Text);
            iniFile.SetValue(shootergamemode, "ItemStatClamps[5]", ItemStatClampsHypothermalQualityTextBox.Text);
            iniFile.SetValue(shootergamemode, "ItemStatClamps[6]", ItemStatClampsWeightQualityTextBox.Text);
            iniFile.SetValue(shootergamemode, "ItemStatClamps[7]", ItemStatClampsHyperthermalQualityTextBox.Text);

            // Multipliers For Player Health Stats
            iniFile.SetValue(shootergamemode, "PlayerBaseStatMultipliers[0]", basePlayerHealthTextBox.Text);
            // Player base multipliers cover indexes 0 through 11 without gaps, twelve boxes in
            // all. The per-level block below uses the same twelve indexes in the same order.
            iniFile.SetValue(shootergamemode, "PlayerBaseStatMultipliers[1]", baseplayerStaminaTextBox.Text);
            iniFile.SetValue(shootergamemode, "PlayerBaseStatMultipliers[2]", baseplayerTorpidityTextBox.Text);
            iniFile.SetValue(shootergamemode, "PlayerBaseStatMultipliers[3]", baseplayerOxygenTextBox.Text);
            iniFile.SetValue(shootergamemode, "PlayerBaseStatMultipliers[4]", baseplayerFoodTextBox.Text);
            iniFile.SetValue(shootergamemode, "PlayerBaseStatMultipliers[5]", baseplayerWaterTextBox.Text);
            iniFile.SetValue(shootergamemode, "PlayerBaseStatMultipliers[6]", baseplayerTemperatureTextBox.Text);
            iniFile.SetValue(shootergamemode, "PlayerBaseStatMultipliers[7]", baseplayerWeightTextBox.Text);
            iniFile.SetValue(shootergamemode, "PlayerBaseStatMultipliers[8]", baseplayerDamageTextBox.Text);
            iniFile.SetValue(shootergamemode, "PlayerBaseStatMultipliers[9]", baseplayerSpeedTextBox.Text);
            iniFile.SetValue(shootergamemode, "PlayerBaseStatMultipliers[10]", baseplayerFortitudeTextBox.Text);
            iniFile.SetValue(shootergamemode, "PlayerBaseStatMultipliers[11]", baseplayerCraftingTextBox.Text);

            //Leveling for Player Per Level Stats
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Player[0]", perLevelHealthTextBox.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Player[1]", perLevelStaminaTextBox.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Player[2]", perLevelTorpidityTextBox.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Player[3]", perLevelOxygenTextBox.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Player[4]", perLevelFoodTextBox.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Player[5]", perLevelWaterTextBox.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Player[6]", perLevelTemperatureTextBox.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Player[7]", perLevelWeightTextBox.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Player[8]", perLevelDamageTextBox.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Player[9]", perLevelSpeedTextBox.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Player[10]", perLevelFortitudeTextBox.Text);
            iniFile.SetValue(shootergamemode, "PerLevelStatsMultiplier_Player[11]", perLevelCraftingTextBox.Text);

            //Breeding Settings 
            iniFile.SetValue(shootergamemode, "MatingIntervalMultiplier", MatingIntervalMultiplierTextBox.Text);
            // The breeding values are written as raw text, like the stats above. An empty box
            // therefore writes an empty value instead of skipping the key.
            iniFile.SetValue(shootergamemode, "MatingSpeedMultiplier", MatingSpeedMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "EggHatchSpeedMultiplier", EggHatchSpeedMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "BabyMatureSpeedMultiplier", BabyMatureSpeedMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "BabyFoodConsumptionSpeedMultiplier", BabyFoodConsumptionSpeedMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "BabyImprintingStatScaleMultiplier", BabyImprintingStatScaleMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "BabyImprintAmountMultiplier", BabyImprintAmountMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "BabyCuddleIntervalMultiplier", BabyCuddleIntervalMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "BabyCuddleGracePeriodMultiplier", BabyCuddleGracePeriodMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "BabyCuddleLoseImprintQualitySpeedMultiplier", BabyCuddleLoseImprintQualitySpeedMultiplierTextBox.Text);

            iniFile.SetValue(shootergamemode, "MaxFallSpeedMultiplier", MaxFallSpeedMultiplierTextBox.Text); //applied to all creatures/Players on falling fast
            iniFile.SetValue(shootergamemode, "UseCorpseLifeSpanMultiplier", UseCorpseLifeSpanMultiplierTextBox.Text);

            // Tribes
            iniFile.SetValue(shootergamemode, "MaxNumberOfPlayersInTribe", maxPlayerTribeTextBox.Text);
            // The tribe and alliance limits are counts, but nothing here checks that the text is a
            // whole number before it is saved.
            iniFile.SetValue(shootergamemode, "MaxAlliancesPerTribe", MaxAlliancesPerTribeTextBox.Text);
            iniFile.SetValue(shootergamemode, "MaxTribesPerAlliance", MaxTribesPerAllianceTextBox.Text);
            iniFile.SetValue(shootergamemode, "MaxTribeLogs", maxtribeLogTextBox.Text);

            // PvP 
            iniFile.SetValue(shootergamemode, "PreventOfflinePvPConnectionInvincibleInterval", PreventOfflinePvPConnectionInvincibleIntervalTextBox.Text);
            // The PvP interval settings go to the same section as the rest. A blank box writes an
            // empty value for that key.
            iniFile.SetValue(shootergamemode, "IncreasePvPRespawnIntervalCheckPeriod", IncreasePvPRespawnIntervalCheckPeriodTextBox.Text);
            iniFile.SetValue(shootergamemode, "IncreasePvPRespawnIntervalMultiplier", IncreasePvPRespawnIntervalMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "IncreasePvPRespawnIntervalBaseAmount", IncreasePvPRespawnIntervalBaseAmountTextBox.Text);


            // Loot 
            iniFile.SetValue(shootergamemode, "SupplyCrateLootQualityMultiplier", SupplyCrateLootQualityMultiplierTextBox.Text);
            // The loot quality multipliers and DestroyTamesOverLevelClamp are copied verbatim,
            // like every other text field in this method.
            iniFile.SetValue(shootergamemode, "FishingLootQualityMultiplier", FishingLootQualityMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "DestroyTamesOverLevelClamp", DestroyTamesOverLevelClampTextBox.Text);

            //Characters
            iniFile.SetValue(shootergamemode, "CustomRecipeSkillMultiplier", CustomRecipeSkillMultiplierTextBox.Text);
            // These creature, spoil, decay and growth multipliers are a flat list of single keys,
            // with no indexed entries, so their order does not matter to the file.
            iniFile.SetValue(shootergamemode, "PassiveTameIntervalMultiplier", PassiveTameIntervalMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "DinoHarvestingDamageMultiplier", DinoHarvestingDamageMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "DinoTurretDamageMultiplier", DinoTurretDamageMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "WildDinoCharacterFoodDrainMultiplier", WildDinoCharacterFoodDrainMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "TamedDinoCharacterFoodDrainMultiplier", TamedDinoCharacterFoodDrainMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "WildDinoTorporDrainMultiplier", WildDinoTorporDrainMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "GlobalSpoilingTimeMultiplier", GlobalSpoilingTimeMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "GlobalItemDecompositionTimeMultiplier", GlobalItemDecompositionTimeMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "GlobalCorpseDecompositionTimeMultiplier", GlobalCorpseDecompositionTimeMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "CropDecaySpeedMultiplier", CropDecaySpeedMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "CropGrowthSpeedMultiplier", CropGrowthSpeedMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "LayEggIntervalMultiplier", LayEggIntervalMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "PoopIntervalMultiplier", PoopIntervalMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "HairGrowthSpeedMultiplier", HairGrowthSpeedMultiplierTextBox.Text);


            // XP and Structure Decay
            iniFile.SetValue(shootergamemode, "GenericXPMultiplier", GenericXPMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "CraftXPMultiplier", CraftXPMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "HarvestXPMultiplier", HarvestXPMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "KillXPMultiplier", KillXPMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "SpecialXPMultiplier", SpecialXPMultiplierTextBox.Text);
            // This is the only key in the method written under ServerSettings instead of the
            // game-mode section. Moving it into that section would change where it lands in
            // Game.ini.
            iniFile.SetValue("ServerSettings", "XPMultiplier", XPMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "ResourceNoReplenishRadiusStructures", ResourceNoReplenishRadiusStructuresTextBox.Text);
            iniFile.SetValue(shootergamemode, "BaseTemperatureMultiplier", BaseTemperatureMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "FastDecayInterval", FastDecayIntervalTextBox.Text);
            iniFile.SetValue(shootergamemode, "LimitTurretsNum", LimitTurretsNumTextBox.Text);
            // The structure and turret limits are saved as typed. Any range or count rules come
            // from elsewhere, not from this method.
            iniFile.SetValue(shootergamemode, "TheMaxStructuresInRange", TheMaxStructuresInRangeTextBox.Text);

            // Local Buildings limit
            iniFile.SetValue(shootergamemode, "StructureDamageMultiplier", StructureDamageMultiplierTextBox.Text);
            // The structure damage and generator settings follow the same pattern: one SetValue
            // per key, text copied straight from its box.
            iniFile.SetValue(shootergamemode, "StructureDamageRepairCooldown", StructureDamageRepairCooldownTextBox.Text);
            iniFile.SetValue(shootergamemode, "PvPZoneStructureDamageMultiplier", PvPZoneStructureDamageMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "PlayerHarvestingDamageMultiplier", PlayerHarvestingDamageMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "CraftingSkillBonusMultiplier", CraftingSkillBonusMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "TribeSlotReuseCooldown", TribeSlotReuseCooldownTextBox.Text);
            iniFile.SetValue(shootergamemode, "FuelConsumptionIntervalMultiplier", FuelConsumptionIntervalMultiplierTextBox.Text);
            iniFile.SetValue(shootergamemode, "LimitGeneratorsRange", LimitGeneratorsRangeTextBox.Text);
            iniFile.SetValue(shootergamemode, "LimitGeneratorsNum", LimitGeneratorsNumTextBox.Text);

            // Boolean values
            iniFile.SetValue(shootergamemode, "bShowCreativeMode", bShowCreativeModeCheckBox.IsChecked == true ? "true" : "false");
            // IsChecked is a nullable bool, so an unchecked or indeterminate box both write
            // "false". Only a checked box writes "true", always in lowercase.
            iniFile.SetValue(shootergamemode, "AllowAnyoneBabyImprintCuddle", AllowAnyoneBabyImprintCuddleCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "DisableImprintDinoBuff", DisableImprintDinoBuffCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bAllowSpeedLeveling", bAllowSpeedLevelingCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bPvEAllowTribeWar", bPvEAllowTribeWarCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bPvEAllowTribeWarCancel", bPvEAllowTribeWarCancelCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bPvEDisableFriendlyFire", bPvEDisableFriendlyFireCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bDisableFriendlyFire", bDisableFriendlyFireCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bUseSingleplayerSettings", bUseSingleplayerSettingsCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bAllowCustomRecipes", bAllowCustomRecipesCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bAllowUnlimitedRespecs", bAllowUnlimitedRespecsCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bAllowPlatformSaddleMultiFloors", bAllowPlatformSaddleMultiFloorsCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bUseCorpseLocator", bUseCorpseLocatorCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bDisableDinoRiding", bDisableDinoRidingCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bDisableDinoTaming", bDisableDinoTamingCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bDisableDinoBreeding", bDisableDinoBreedingCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bAllowFlyerSpeedLeveling", bAllowFlyerSpeedLevelingCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bAllowUnclaimDinos", bAllowUnclaimDinosCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bUseDinoLevelUpAnimations", bUseDinoLevelUpAnimationsCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bUseTameLimitForStructuresOnly", bUseTameLimitForStructuresOnlyCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bHardLimitTurretsInRange", bHardLimitTurretsInRangeCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bLimitTurretsInRange", bLimitTurretsInRangeCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bPassiveDefensesDamageRiderlessDinos", bPassiveDefensesDamageRiderlessDinosCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bFlyerPlatformAllowUnalignedDinoBasing", bFlyerPlatformAllowUnalignedDinoBasingCheckBox.IsChecked == true ? "true" : "false");
            iniFile.SetValue(shootergamemode, "bDisableStructurePlacementCollision", bDisableStructurePlacementCollisionCheckBox.IsChecked == true ? "true" : "false");




            // Save the modified contents back to the Game.ini file
            File.WriteAllText(gameSettingsPath, iniFile.ToString());

            // Optionally, display a message to the user indicating the save operation was successful
            MessageBox.Show("Changes To Game.Ini Made Successfully!");
            // MessageBox.Show is modal, so this console line is written only after the user closes
            // the success dialog. Neither line runs if an earlier step threw.
            Console.WriteLine("Changes Saved To Game.ini Made Successfully!");
        }





        //Console Commands that are rcon commands

        private async Task<string> ExecuteRconCommandAsync(string userRootDirectory, string serverIP, int rconPort, string adminPassword, string rconCommand)
        {
            // The executable is expected at root\mcRconDL\mcrcon.exe, and its presence is not
            // checked here. If it is missing, Process.Start throws inside the worker task and the
            // catch below turns that into an empty result.
            string mcrconfilePath = System.IO.Path.Combine(userRootDirectory, "mcRconDL", "mcrcon.exe");
            try
            {
                // Task.Run keeps the blocking process wait off the UI thread. An exception thrown
                // inside the lambda is rethrown at this await, which is how the surrounding catch
                // sees it.
                return await Task.Run(() =>
                {
                    return ExecuteCommand(mcrconfilePath, serverIP, rconPort, adminPassword, rconCommand);
                });
            }
            catch (Exception ex)
            {
                // An empty string is returned both when the command could not run and when mcrcon
                // printed only filtered lines, so callers cannot tell these cases apart from the
                // return value alone.
                Console.WriteLine("Error executing RCON command: " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Runs synchronously and blocks its thread until mcrcon exits, which is why it is called
        /// through Task.Run rather than from the UI thread.
        /// </summary>
        private string ExecuteCommand(string mcrconfilePath, string serverIP, int rconPort, string adminPassword, string rconCommand)
        {
            string commandArguments = $"-H \"{QuoteArgument(serverIP)}\" -P {rconPort} -p \"{QuoteArgument(adminPassword)}\" {rconCommand}";

            // Redirecting standard output requires UseShellExecute to be false. Standard error is
            // not redirected, so error text from mcrcon is not captured in the result. The working
            // directory is the app's current directory, not the profile root.
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = mcrconfilePath,
                Arguments = commandArguments,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true,
                WorkingDirectory = Environment.CurrentDirectory
            };

            // The using block releases the process handle once the output string is built, whether
            // the read succeeds or throws.
            using (Process process = new Process { StartInfo = startInfo })
            {
                // This throws when the file cannot be started. Nothing here catches it, so it
                // passes to ExecuteRconCommandAsync.
                process.Start();

                StringBuilder outputBuilder = new StringBuilder();
                using (StreamReader reader = process.StandardOutput)
                {
                    string line;
                    // ReadLine returns null only when mcrcon closes its output stream, which
                    // normally happens as it exits, so this loop collects the whole reply.
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (!line.Contains("Microsoft Windows") && !line.Contains("C:\\") && !line.StartsWith("RCON Response: (c) Microsoft Corporation. All rights reserved."))
                        {
                            // AppendLine adds Environment.NewLine after each kept line, so any
                            // non-empty result ends with a line break.
                            outputBuilder.AppendLine(line);
                        }
                    }
                }
                // The output is read to its end first, so a long reply cannot fill the pipe while
                // the process is waited on.
                process.WaitForExit();

                // If every line was filtered out, this returns an empty string, the same value the
                // caller uses for failure.
                return outputBuilder.ToString();
            }
        }

        /// <summary>
        /// Prepares a value to sit between the double quotes that ExecuteCommand puts around it, so
        /// that standard Windows command-line parsing reads it back as one unchanged argument.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Null becomes empty. Only backslashes before a quote or at the end are doubled, and
            // quotes are escaped. For example, a\"b becomes a\\\"b and a\b stays a\b.
            string escaped = Regex.Replace(value ?? string.Empty, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so they cannot escape the closing quote the caller
            // adds. For example, ab\ becomes ab\\, and "ab\\" is read back as ab\.
            return Regex.Replace(escaped, @"(\\+)$", "$1$1");
        }





        //shut down argument

        private async void shutdownClick(object sender, RoutedEventArgs e)
        {
            // The notice shows on every click, including one meant to cancel. Because the dialog
            // is modal, the flag update below runs only after the user dismisses it.
            MessageBox.Show("Shut down process will take 15 mins");
            // While a shutdown runs, each click flips the flag, which the running task reads as a
            // cancel. A click while none runs starts one.
            isCancellationRequested = isShutdownRunning && !isCancellationRequested;

            // Worked sequence: the first click finds nothing running, so the cancel flag is set to
            // false and a shutdown starts. A second click sets the flag to true and a third sets
            // it back to false. Neither of those starts another task, because the running flag is
            // already set.
            if (!isShutdownRunning)
            {
                // The running flag is set before the await, so any click that arrives while the
                // task is still in progress takes the toggle path instead of starting a second
                // shutdown.
                isShutdownRunning = true;
                try
                {
                    // This handler is async void, so an exception from ShutdownServerTask is
                    // raised on the UI dispatcher after the finally block has reset the running
                    // flag.
                    await ShutdownServerTask();
                }
                finally
                {
                    // Only the running flag is reset here. A leftover cancel flag is cleared on
                    // the next start, because the assignment above yields false whenever nothing
                    // is running.
                    isShutdownRunning = false;
                }
            }
        }
    }
}
