/*
 * Builds the main window entirely in code: a borderless window with a drag-only title bar, a
 * wrapping server toolbar, and a vertically scrolling stack of titled setting groups, followed by
 * two raw ini editors and a tools area. InitializeComponent creates each control through small
 * static helpers. Each helper adds a row or control to a given panel and returns only the input
 * control, which is stored in the matching internal field. Those fields are the state this part
 * shares with the rest of the class: they stay null until InitializeComponent runs, and other code
 * reads and writes their Text, IsChecked and items. Control leaves this code only through the
 * handlers attached here, such as Window_Loaded, the drag handler and the many click handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace FentaTro
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// With WindowStyle set to None there is no system caption bar. This button and btnClose
        /// are the only on-window way to minimise or close, and the transparent rectangle behind
        /// them is the only drag handle.
        /// </summary>
        internal Button btnMin;
        /// <summary>
        /// Wired to btnClose_Click. It is added after btnMin into the right-aligned horizontal
        /// StackPanel, so it is the rightmost control in the title bar.
        /// </summary>
        internal Button btnClose;
        /// <summary>
        /// A TextBlock, not a TextBox, so the user cannot edit the download directory it shows.
        /// Code has to set its Text.
        /// </summary>
        internal TextBlock txtDownloadDirectory;
        /// <summary>
        /// The server group places its Save Settings button right after this box rather than at the
        /// end of the group.
        /// </summary>
        internal TextBox PublicIPTextBox;
        internal TextBox serverNameTextBox;
        internal TextBox serverpassTextBox;
        internal TextBox adminpassTextBox;
        internal TextBox specpassTextBox;
        /// <summary>
        /// Like every numeric setting in this window, the port is a plain TextBox. Nothing here
        /// limits input to digits, so parsing and handling empty or non-numeric text is left to
        /// whatever code reads Text.
        /// </summary>
        internal TextBox PortNameTextBox;
        /// <summary>
        /// Sits next to MultiHomeIPTextBox. Nothing here enables or disables that box from this
        /// check box.
        /// </summary>
        internal CheckBox IsMultiHome;
        internal TextBox MultiHomeIPTextBox;
        internal TextBox RCONPortTextBox;
        internal CheckBox RCONEnabledCheckBox;
        internal TextBox mapNameTextBox;
        /// <summary>
        /// The two mod boxes are single-line free text. Any separator between several IDs is up to
        /// the code that reads them.
        /// </summary>
        internal TextBox modidTextBox;
        internal TextBox passiveModID;
        internal TextBox autosavetimeTextBox;
        internal TextBox banListUrLTextBox;
        /// <summary>
        /// Filled with the platform values that -ServerPlatform takes, so a saved value can be
        /// selected.
        /// </summary>
        internal ComboBox CrossPlayOptionComboBox;
        internal TextBox maxplayerTextBox;
        internal TextBox playerIdleKickTextBox;
        internal CheckBox UseCustomCommandArgsCheckBox;
        /// <summary>
        /// Added right after UseCustomCommandArgsCheckBox. Nothing here links the two, so any
        /// dependency between them is up to the code that reads them.
        /// </summary>
        internal TextBox EventArgsTextBox;
        /// <summary>
        /// AcceptsReturn is left at its default here, unlike the ini editors, so pressing Enter in
        /// this box adds no newline.
        /// </summary>
        internal TextBox MOTDTextBox;
        internal TextBox MOTDDurationTextBox;
        internal TextBox badWordListTextBox;
        internal CheckBox bFilterTribeNamesCheckBox;
        internal CheckBox bFilterCharacterNamesCheckBox;
        internal CheckBox bFilterChatCheckBox;
        internal CheckBox AdminLoggingCheckBox;
        internal CheckBox AllowHideDamageSourceFromLogsCheckBox;
        internal CheckBox TribeLogDestroyedEnemyStructuresCheckBox;
        internal TextBox maxtribeLogTextBox;
        internal TextBox overridesurvivoruploadTextBox;
        internal TextBox overrideItemuploadTextBox;
        internal TextBox overrideDinouploadExpTextBox;
        internal TextBox overrideDinoreUploadExpTextBox;
        internal TextBox clusteridTextBox;
        internal TextBox ClusterDirOverrideTextBox;
        internal TextBox maxPlayerTribeTextBox;
        internal TextBox TribeNameChangeCooldownTextBox;
        internal TextBox TribeSlotReuseCooldownTextBox;
        internal CheckBox PreventTribeAlliancesCheckBox;
        internal TextBox MaxAlliancesPerTribeTextBox;
        internal TextBox MaxTribesPerAllianceTextBox;
        internal TextBox PreventOfflinePvPIntervalTextBox;
        internal TextBox PreventOfflinePvPConnectionInvincibleIntervalTextBox;
        internal TextBox IncreasePvPRespawnIntervalCheckPeriodTextBox;
        internal TextBox IncreasePvPRespawnIntervalMultiplierTextBox;
        internal TextBox IncreasePvPRespawnIntervalBaseAmountTextBox;
        internal CheckBox bPvEAllowTribeWarCheckBox;
        internal CheckBox bPvEAllowTribeWarCancelCheckBox;
        internal CheckBox PreventOfflinePvPCheckBox;
        /// <summary>
        /// The Options group adds two Save Settings buttons, one after each check box, and both
        /// call the same handler.
        /// </summary>
        internal CheckBox enableBattleEyeCheckBox;
        internal CheckBox AutoStartServerCheckBox;
        internal CheckBox bDisableFriendlyFireCheckBox;
        internal CheckBox AllowCaveBuildingPvPCheckBox;
        internal CheckBox bPvEDisableFriendlyFireCheckBox;
        /// <summary>
        /// This is the first box in the PvE group. The friendly fire and cave building PvP boxes
        /// sit in the separate Friendly Fire group above it.
        /// </summary>
        internal CheckBox serverPVECheckBox;
        internal CheckBox AllowCaveBuildingPvECheckBox;
        internal CheckBox EnableCryoSicknessPVECheckBox;
        internal CheckBox ServerHardcoreCheckBox;
        internal CheckBox EnableExtraStructurePreventionVolumesCheckBox;
        internal CheckBox bUseSingleplayerSettingsCheckBox;
        internal CheckBox bShowCreativeModeCheckBox;
        internal CheckBox DisableCustomFoldersInTributeInventoriesCheckBox;
        internal CheckBox bAllowPlatformSaddleMultiFloorsCheckBox;
        internal TextBox PlatformSaddleBuildAreaBoundsMultiplierTextBox;
        internal TextBox MaxGateFrameOnSaddlesTextBox;
        internal TextBox FuelConsumptionIntervalMultiplierTextBox;
        internal CheckBox bAllowCustomRecipesCheckBox;
        internal TextBox CustomRecipeEffectivenessMultiplierTextBox;
        internal TextBox CustomRecipeSkillMultiplierTextBox;
        internal CheckBox AllowCrateSpawnsOnTopOfStructuresCheckBox;
        internal CheckBox RandomSupplyCratePointsCheckBox;
        internal TextBox SupplyCrateLootQualityMultiplierTextBox;
        internal TextBox FishingLootQualityMultiplierTextBox;
        internal CheckBox bUseCorpseLocatorCheckBox;
        internal CheckBox PreventSpawnAnimationsCheckBox;
        internal CheckBox bAllowUnlimitedRespecsCheckBox;
        internal TextBox DifficultyOffsetTextBox;
        internal TextBox DestroyTamesOverLevelClampTextBox;
        internal CheckBox PreventDiseasesCheckBox;
        internal CheckBox NonPermanentDiseasesCheckBox;
        /// <summary>
        /// Captioned Override Official Difficulty on screen. It sits in the Crafting and Loot group
        /// several rows below DifficultyOffsetTextBox, and nothing here relates the two values.
        /// </summary>
        internal TextBox OfficialDifficultyTextBox;
        internal TextBox ItemStackSizeMultiplierTextBox;
        /// <summary>
        /// The eight item stat clamp fields are declared in the same order as their rows appear on
        /// screen: Generic Quality, Armor, Weapon Damage, Hypothermal, Weight, Durability, Clip
        /// Ammo, Hyperthermal.
        /// </summary>
        internal TextBox ItemStatClampsQualityTextBox;
        internal TextBox ItemStatClampsArmourTextBox;
        internal TextBox ItemStatClampsWeaponDMGTextBox;
        internal TextBox ItemStatClampsHypothermalQualityTextBox;
        internal TextBox ItemStatClampsWeightQualityTextBox;
        internal TextBox ItemStatClampsDurabilityTextBox;
        internal TextBox ItemStatClampsClipAmmoTextBox;
        internal TextBox ItemStatClampsHyperthermalQualityTextBox;
        internal CheckBox CryoPodNerfCheckBox;
        internal TextBox CryopodNerfDurationTextBox;
        internal TextBox CryopodNerfDamageMultTextBox;
        internal TextBox CryopodNerfIncomingDamageMultPercentTextBox;
        internal TextBox OxygenSwimSpeedStatMultiplierTextBox;
        /// <summary>
        /// This is the first row of the Tribute group, captioned Corpse Life Span Multiplier, and
        /// it comes ahead of all the upload and download boxes.
        /// </summary>
        internal TextBox UseCorpseLifeSpanMultiplierTextBox;
        /// <summary>
        /// This box is independent of the three Prevent Download boxes below it. Nothing here
        /// disables or checks them when this one changes.
        /// </summary>
        internal CheckBox noTributeDownloadsCheckBox;
        internal CheckBox PreventDownloadSurvivorsCheckBox;
        internal CheckBox PreventDownloadItemsCheckBox;
        internal CheckBox PreventDownloadDinosCheckBox;
        /// <summary>
        /// Captioned Allow Foreign Dino Downloads on screen.
        /// </summary>
        internal CheckBox CrossARKAllowForeignDinoDownloadsCheckBox;
        internal CheckBox PreventUploadSurvivorsCheckBox;
        internal CheckBox PreventUploadItemsCheckBox;
        internal CheckBox PreventUploadDinosCheckBox;
        internal TextBox MaxTributeDinosTextBox;
        internal TextBox MaxTributeItemsTextBox;
        /// <summary>
        /// Global Voice Chat and Proximity Chat are independent check boxes, and nothing here stops
        /// both from being checked at once.
        /// </summary>
        internal CheckBox globalVoiceChatCheckBox;
        internal CheckBox ProximityChatCheckBox;
        internal CheckBox AlwaysNotifyPlayerLeftCheckBox;
        /// <summary>
        /// The caption is phrased as a negative, so checked turns the Don't option on. That is the
        /// opposite sense from AlwaysNotifyPlayerLeftCheckBox just above it.
        /// </summary>
        internal CheckBox DontAlwaysNotifyPlayerJoinedCheckBox;
        internal CheckBox EnablePvPGammaCheckBox;
        internal CheckBox DisablePvEGammaCheckBox;
        internal CheckBox ShowFloatingDamageTextCheckBox;
        internal CheckBox AllowHitMarkersCheckBox;
        internal CheckBox AllowThirdPersonPlayerCheckBox;
        internal CheckBox ServerCrosshairCheckBox;
        internal CheckBox ShowMapPlayerLocationCheckBox;
        internal CheckBox ServerForceNoHUDCheckBox;
        /// <summary>
        /// Added to the Player group ahead of all the player multiplier boxes, so it is the group's
        /// first row.
        /// </summary>
        internal CheckBox AllowFlyerCarryPvECheckBox;
        internal TextBox XPMultiplierTextBox;
        internal TextBox PlayerDamageMultiplierTextBox;
        internal TextBox PlayerResistanceMultiplierTextBox;
        internal TextBox PlayerCharacterWaterDrainMultiplierTextBox;
        internal TextBox PlayerCharacterFoodDrainMultiplierTextBox;
        internal TextBox PlayerCharacterStaminaDrainMultiplierTextBox;
        internal TextBox PlayerCharacterHealthRecoveryMultiplierTextBox;
        internal TextBox PlayerHarvestingDamageMultiplierTextBox;
        internal TextBox CraftingSkillBonusMultiplierTextBox;
        internal TextBox MaxFallSpeedMultiplierTextBox;
        /// <summary>
        /// The base and per-level player boxes each list twelve stats in the same order, Health
        /// through Crafting. Code that maps them by position relies on that order.
        /// </summary>
        internal TextBox basePlayerHealthTextBox;
        internal TextBox baseplayerStaminaTextBox;
        internal TextBox baseplayerTorpidityTextBox;
        internal TextBox baseplayerOxygenTextBox;
        internal TextBox baseplayerFoodTextBox;
        internal TextBox baseplayerWaterTextBox;
        internal TextBox baseplayerTemperatureTextBox;
        internal TextBox baseplayerWeightTextBox;
        internal TextBox baseplayerDamageTextBox;
        internal TextBox baseplayerSpeedTextBox;
        internal TextBox baseplayerFortitudeTextBox;
        internal TextBox baseplayerCraftingTextBox;
        /// <summary>
        /// Added before perLevelHealthTextBox, so it heads the Player Per Level Stats group. The
        /// Player Base Stats group has no check box of this kind.
        /// </summary>
        internal CheckBox bAllowSpeedLevelingCheckBox;
        internal TextBox perLevelHealthTextBox;
        internal TextBox perLevelStaminaTextBox;
        internal TextBox perLevelTorpidityTextBox;
        internal TextBox perLevelOxygenTextBox;
        internal TextBox perLevelFoodTextBox;
        internal TextBox perLevelWaterTextBox;
        internal TextBox perLevelTemperatureTextBox;
        internal TextBox perLevelWeightTextBox;
        internal TextBox perLevelDamageTextBox;
        internal TextBox perLevelSpeedTextBox;
        internal TextBox perLevelFortitudeTextBox;
        internal TextBox perLevelCraftingTextBox;
        internal TextBox MaxTamedDinosTextBox;
        internal TextBox MaxPersonalTamedDinosTextBox;
        internal TextBox DinoDamageMultiplierTextBox;
        internal TextBox TamedDinoDamageMultiplierTextBox;
        internal TextBox DinoResistanceMultiplierTextBox;
        internal TextBox TamedDinoResistanceMultiplierTextBox;
        internal TextBox WildDinoCharacterFoodDrainMultiplierTextBox;
        internal TextBox TamedDinoCharacterFoodDrainMultiplierTextBox;
        internal TextBox WildDinoTorporDrainMultiplierTextBox;
        internal TextBox TamedDinoTorporDrainMultiplierTextBox;
        internal TextBox PassiveTameIntervalMultiplierTextBox;
        internal TextBox PersonalTamedDinosSaddleStructureCostTextBox;
        /// <summary>
        /// This is the last row of Dino Multipliers. That group has no Save Settings button of its
        /// own.
        /// </summary>
        internal CheckBox bUseTameLimitForStructuresOnlyCheckBox;
        /// <summary>
        /// This is a separate box from the wild and tamed food drain boxes in Dino Multipliers. It
        /// lives in the Dino Settings group.
        /// </summary>
        internal TextBox DinoCharacterFoodDrainMultiplierTextBox;
        internal TextBox DinoCharacterStaminaDrainMultiplierTextBox;
        internal TextBox DinoCharacterHealthRecoveryMultiplierTextBox;
        internal TextBox DinoHarvestingDamageMultiplierTextBox;
        internal TextBox DinoTurretDamageMultiplierTextBox;
        internal CheckBox ForceAllowCaveFlyersCheckBox;
        internal CheckBox PreventMateBoostCheckBox;
        internal CheckBox DisableDinoDecayPvECheckBox;
        internal CheckBox AllowFlyingStaminaRecoveryCheckBox;
        internal CheckBox bUseDinoLevelUpAnimationsCheckBox;
        internal CheckBox AllowMultipleAttachedC4CheckBox;
        internal CheckBox bPvPDinoDecayCheckBox;
        internal CheckBox bAllowFlyerSpeedLevelingCheckBox;
        internal CheckBox bAllowUnclaimDinosCheckBox;
        internal CheckBox AutoDestroyDecayedDinosCheckBox;
        internal TextBox PvEDinoDecayPeriodMultiplierTextBox;
        internal CheckBox bDisableDinoRidingCheckBox;
        internal CheckBox bDisableDinoTamingCheckBox;
        internal CheckBox bDisableDinoBreedingCheckBox;
        internal CheckBox AllowRaidDinoFeedingCheckBox;
        internal CheckBox bForceCanRideFliersCheckBox;
        internal CheckBox DisableCryopodEnemyCheck_CheckBox;
        internal CheckBox DisableCryopodFridgeRequirement_CheckBox;
        /// <summary>
        /// The Wild, Tamed, TamedAdd and TamedAffinity boxes each cover the same seven stats in the
        /// same order: Health, Stamina, Oxygen, Food, Weight, Damage, Speed. Keep that order when
        /// adding a stat so the four blocks still line up.
        /// </summary>
        internal TextBox WildHealth;
        internal TextBox WildStamina;
        internal TextBox WildOxygen;
        internal TextBox WildFood;
        internal TextBox WildWeight;
        internal TextBox WildDamage;
        internal TextBox WildSpeed;
        internal TextBox TamedHealth;
        internal TextBox TamedStamina;
        internal TextBox TamedOxygen;
        internal TextBox TamedFood;
        internal TextBox TamedWeight;
        internal TextBox TamedDamage;
        internal TextBox TamedSpeed;
        internal TextBox TamedAddHealth;
        internal TextBox TamedAddStamina;
        internal TextBox TamedAddOxygen;
        internal TextBox TamedAddFood;
        internal TextBox TamedAddWeight;
        internal TextBox TamedAddDamage;
        internal TextBox TamedAddSpeed;
        internal TextBox TamedAffinityHealth;
        internal TextBox TamedAffinityStamina;
        internal TextBox TamedAffinityOxygen;
        internal TextBox TamedAffinityFood;
        internal TextBox TamedAffinityWeight;
        internal TextBox TamedAffinityDamage;
        internal TextBox TamedAffinitySpeed;
        internal TextBox MatingIntervalMultiplierTextBox;
        internal TextBox MatingSpeedMultiplierTextBox;
        internal TextBox EggHatchSpeedMultiplierTextBox;
        internal TextBox BabyMatureSpeedMultiplierTextBox;
        internal TextBox BabyFoodConsumptionSpeedMultiplierTextBox;
        internal CheckBox DisableImprintDinoBuffCheckBox;
        internal CheckBox AllowAnyoneBabyImprintCuddleCheckBox;
        internal TextBox BabyImprintingStatScaleMultiplierTextBox;
        internal TextBox BabyImprintAmountMultiplierTextBox;
        internal TextBox BabyCuddleIntervalMultiplierTextBox;
        internal TextBox BabyCuddleGracePeriodMultiplierTextBox;
        internal TextBox BabyCuddleLoseImprintQualitySpeedMultiplierTextBox;
        /// <summary>
        /// Single-line like every AddTextBox row, so long text scrolls inside the box rather than
        /// wrapping onto more lines.
        /// </summary>
        internal TextBox DinoSpawnWeightMultipliersTextBox;
        internal TextBox TamingSpeedMultiplierTextBox;
        internal TextBox HarvestAmountMultiplierTextBox;
        internal TextBox ResourcesRespawnPeriodMultiplierTextBox;
        internal TextBox ResourceNoReplenishRadiusPlayersTextBox;
        internal TextBox ResourceNoReplenishRadiusStructuresTextBox;
        internal CheckBox ClampResourceHarvestDamageCheckBox;
        internal CheckBox UseOptimizedHarvestingHealthCheckBox;
        internal TextBox HarvestHealthMultiplierTextBox;
        internal TextBox BaseTemperatureMultiplierTextBox;
        internal TextBox DayCycleSpeedScaleTextBox;
        internal TextBox DayTimeSpeedScaleTextBox;
        internal TextBox NightTimeSpeedScaleTextBox;
        internal CheckBox DisableWeatherFogCheckBox;
        internal TextBox GlobalSpoilingTimeMultiplierTextBox;
        internal CheckBox ClampItemSpoilingTimesCheckBox;
        internal TextBox GlobalItemDecompositionTimeMultiplierTextBox;
        internal TextBox GlobalCorpseDecompositionTimeMultiplierTextBox;
        internal TextBox CropDecaySpeedMultiplierTextBox;
        internal TextBox CropGrowthSpeedMultiplierTextBox;
        internal TextBox LayEggIntervalMultiplierTextBox;
        internal TextBox PoopIntervalMultiplierTextBox;
        internal TextBox HairGrowthSpeedMultiplierTextBox;
        /// <summary>
        /// The five split XP multipliers sit in the Gathering and Environment group, apart from
        /// XPMultiplierTextBox in the Player group.
        /// </summary>
        internal TextBox GenericXPMultiplierTextBox;
        internal TextBox CraftXPMultiplierTextBox;
        internal TextBox HarvestXPMultiplierTextBox;
        internal TextBox KillXPMultiplierTextBox;
        internal TextBox SpecialXPMultiplierTextBox;
        /// <summary>
        /// The Structures group ends without a Save Settings button, unlike the Breeding and
        /// Gathering groups added before it.
        /// </summary>
        internal CheckBox bDisableStructurePlacementCollisionCheckBox;
        internal CheckBox IgnoreLimitMaxStructuresInRangeTypeFlagCheckBox;
        internal TextBox StructureResistanceMultiplierTextBox;
        internal TextBox StructureDamageMultiplierTextBox;
        internal TextBox StructureDamageRepairCooldownTextBox;
        internal TextBox PvPZoneStructureDamageMultiplierTextBox;
        internal TextBox TheMaxStructuresInRangeTextBox;
        internal TextBox PerPlatformMaxStructuresMultiplierTextBox;
        internal TextBox MaxPlatformSaddleStructureLimitTextBox;
        internal CheckBox OverrideStructurePlatformPreventionCheckBox;
        internal CheckBox bFlyerPlatformAllowUnalignedDinoBasingCheckBox;
        internal CheckBox PvEAllowStructuresAtSupplyDropsCheckBox;
        internal TextBox PvEStructureDecayPeriodMultiplierTextBox;
        internal TextBox AutoDestroyOldStructuresMultiplierTextBox;
        internal CheckBox OnlyAutoDestroyCoreStructuresCheckBox;
        internal CheckBox OnlyDecayUnsnappedCoreStructuresCheckBox;
        internal CheckBox FastDecayUnsnappedCoreStructuresCheckBox;
        internal TextBox FastDecayIntervalTextBox;
        internal CheckBox ForceAllStructureLockingCheckBox;
        internal CheckBox bPassiveDefensesDamageRiderlessDinosCheckBox;
        internal CheckBox PvPStructureDecayCheckBox;
        internal CheckBox DisableStructureDecayPvECheckBox;
        /// <summary>
        /// Limit and hard limit are independent check boxes. LimitTurretsNumTextBox follows both,
        /// and nothing here ties its enabled state to either of them.
        /// </summary>
        internal CheckBox bLimitTurretsInRangeCheckBox;
        internal CheckBox bHardLimitTurretsInRangeCheckBox;
        internal TextBox LimitTurretsNumTextBox;
        internal CheckBox AlwaysAllowStructurePickupCheckBox;
        internal TextBox StructurePickupTimeAfterPlacementTextBox;
        internal TextBox StructurePickupHoldDurationTextBox;
        internal TextBox LimitGeneratorsRangeTextBox;
        internal TextBox LimitGeneratorsNumTextBox;
        /// <summary>
        /// Holds the Game.ini text. It is filled and read only through the Game.ini group's Apply,
        /// Read File and Search buttons.
        /// </summary>
        internal TextBox gameIniTextBox;
        /// <summary>
        /// Added below the Game.ini button row, so on screen it sits under the Search button
        /// instead of ahead of it.
        /// </summary>
        internal TextBox searchGameTermTextBox;
        /// <summary>
        /// Holds the GameUserSettings.ini text. Its Apply button is added above the editor and Open
        /// File below it, so the order differs from the Game.ini group.
        /// </summary>
        internal TextBox gameUserSettingsTextBox;
        /// <summary>
        /// In the GameUserSettings.ini group this box comes before its Search button, which is the
        /// reverse of the Game.ini group's layout.
        /// </summary>
        internal TextBox searchTermTextBox;
        /// <summary>
        /// Kept as fields, with StopDiscordBotButton, so code can change them while the bot runs.
        /// Both handlers are named as async click handlers.
        /// </summary>
        internal Button StartDiscordButton;
        /// <summary>
        /// Empty when created. Items come from code outside this method, and the Connect button
        /// acts on whatever is selected.
        /// </summary>
        internal ComboBox ServerComboBox;
        /// <summary>
        /// Besides being read on save, this box raises ProfileNameTextBox_LostFocus when focus
        /// leaves it. Setting Text from code does not raise that event.
        /// </summary>
        internal TextBox profileNameTextBox;
        /// <summary>
        /// Placed in the profile button row of the Tools group, not next to StartDiscordButton in
        /// the tool row, so the two Discord controls are apart on screen.
        /// </summary>
        internal Button StopDiscordBotButton;
        /// <summary>
        /// Created by AddTextBox like the setting boxes and not made read-only, so the user can
        /// type over whatever text code puts here.
        /// </summary>
        internal TextBox currentVersionTextBox;
        /// <summary>
        /// Also an ordinary editable TextBox. Code that writes status here can have its text
        /// overwritten by typing until it writes again.
        /// </summary>
        internal TextBox serverStatusBox;
        /// <summary>
        /// Kept as a field, unlike most toolbar buttons, so code can reach it after creation. It
        /// calls updateButtonClick, which is separate from the toolbar's Update Server handler.
        /// </summary>
        internal Button VersionUpdateButton;
        /// <summary>
        /// Kept as a field like OpenIniLocation and ImportButton. All three are in the last button
        /// row of the Tools group.
        /// </summary>
        internal Button ServerMonitorButton;
        internal Button OpenIniLocation;
        /// <summary>
        /// The final control InitializeComponent adds, so it sits at the very bottom of the
        /// scrolling content.
        /// </summary>
        internal Button ImportButton;

        /// <summary>
        /// Builds the whole window in code. Every internal control field is null until this runs,
        /// so it must run before any handler or loader reads them. Children appear in the order
        /// they are added, so moving a call moves the control on screen. Several groups repeat the
        /// same Save Settings button, and every copy calls SaveSettingsButton_Click.
        /// </summary>
        public void InitializeComponent()
        {
            Width = 1000;
            Height = 750;
            WindowStyle = WindowStyle.None;
            Loaded += Window_Loaded;

            var root = new DockPanel();
            Content = root;

            // Title bar
            var titleBar = new Grid { Height = 30 };
            DockPanel.SetDock(titleBar, Dock.Top);
            root.Children.Add(titleBar);
            var dragArea = new Rectangle { Fill = Brushes.Transparent };
            dragArea.MouseLeftButtonDown += Drag_MouseLeftButtonDown;
            titleBar.Children.Add(dragArea);
            var windowButtons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            titleBar.Children.Add(windowButtons);
            btnMin = AddButton(windowButtons, "_", btnMin_Click);
            btnClose = AddButton(windowButtons, "X", btnClose_Click);

            var scroller = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            root.Children.Add(scroller);
            var content = new StackPanel();
            scroller.Content = content;

            // Server control
            var toolbar = new WrapPanel { Margin = new Thickness(4) };
            content.Children.Add(toolbar);
            AddButton(toolbar, "Stop Server", StopServerButtonClick);
            AddButton(toolbar, "Start Server", StartServerButtonClick);
            AddButton(toolbar, "Download Server", DownloadButtonClick);
            AddButton(toolbar, "Update Server", UpdateASAButtonClick);
            txtDownloadDirectory = new TextBlock { Margin = new Thickness(4), VerticalAlignment = VerticalAlignment.Center };
            toolbar.Children.Add(txtDownloadDirectory);
            AddButton(toolbar, "Discord", openDiscordInviteClick);
            AddButton(toolbar, "GitHub", openGitHubClick);

            // Server configuration
            var server = AddGroup(content, "Server Configuration");
            PublicIPTextBox = AddTextBox(server, "Public IP");
            AddButton(server, "Save Settings", SaveSettingsButton_Click);
            serverNameTextBox = AddTextBox(server, "Server Name");
            serverpassTextBox = AddTextBox(server, "Server Password");
            adminpassTextBox = AddTextBox(server, "Admin Password");
            specpassTextBox = AddTextBox(server, "Spectator Password");
            PortNameTextBox = AddTextBox(server, "Port");
            IsMultiHome = AddCheckBox(server, "Multi-Home");
            MultiHomeIPTextBox = AddTextBox(server, "Multi-Home IP");
            RCONPortTextBox = AddTextBox(server, "RCON Port");
            RCONEnabledCheckBox = AddCheckBox(server, "RCON Enabled");
            mapNameTextBox = AddTextBox(server, "Map");
            modidTextBox = AddTextBox(server, "Mod IDs");
            passiveModID = AddTextBox(server, "Passive Mod IDs");
            autosavetimeTextBox = AddTextBox(server, "Autosave Interval");
            banListUrLTextBox = AddTextBox(server, "Ban List URL");
            CrossPlayOptionComboBox = AddComboBox(server, "Cross Play");
            foreach (var platform in new[] { "ALL", "PC", "XSX", "PS5", "WINGDK" })
            {
                CrossPlayOptionComboBox.Items.Add(new ComboBoxItem { Content = platform });
            }
            maxplayerTextBox = AddTextBox(server, "Max Players");
            playerIdleKickTextBox = AddTextBox(server, "Idle Kick Period");
            UseCustomCommandArgsCheckBox = AddCheckBox(server, "Use Custom Command Arguments");
            EventArgsTextBox = AddTextBox(server, "Event Command Line");
            MOTDTextBox = AddTextBox(server, "Message of the Day");
            MOTDDurationTextBox = AddTextBox(server, "Message of the Day Duration");

            // Chat filter
            var chatFilter = AddGroup(content, "Chat Filter");
            badWordListTextBox = AddTextBox(chatFilter, "Word List");
            bFilterTribeNamesCheckBox = AddCheckBox(chatFilter, "Filter Tribe Names");
            bFilterCharacterNamesCheckBox = AddCheckBox(chatFilter, "Filter Character Names");
            bFilterChatCheckBox = AddCheckBox(chatFilter, "Filter Chat");

            // Logging
            var logging = AddGroup(content, "Logging");
            AdminLoggingCheckBox = AddCheckBox(logging, "Admin Logging");
            AllowHideDamageSourceFromLogsCheckBox = AddCheckBox(logging, "Allow Hide Damage Source From Logs");
            TribeLogDestroyedEnemyStructuresCheckBox = AddCheckBox(logging, "Tribe Log Destroyed Enemy Structures");
            maxtribeLogTextBox = AddTextBox(logging, "Max Tribe Logs");

            // Cluster
            var cluster = AddGroup(content, "Cluster");
            overridesurvivoruploadTextBox = AddTextBox(cluster, "Survivor Upload Expiration");
            overrideItemuploadTextBox = AddTextBox(cluster, "Item Upload Expiration");
            overrideDinouploadExpTextBox = AddTextBox(cluster, "Dino Upload Expiration");
            overrideDinoreUploadExpTextBox = AddTextBox(cluster, "Dino Re-Upload Expiration");
            clusteridTextBox = AddTextBox(cluster, "Cluster ID");
            ClusterDirOverrideTextBox = AddTextBox(cluster, "Cluster Directory Override");

            // Tribes
            var tribes = AddGroup(content, "Tribes");
            maxPlayerTribeTextBox = AddTextBox(tribes, "Max Tribe Members");
            TribeNameChangeCooldownTextBox = AddTextBox(tribes, "Tribe Name Change Cooldown");
            TribeSlotReuseCooldownTextBox = AddTextBox(tribes, "Tribe Slot Reuse Cooldown");
            PreventTribeAlliancesCheckBox = AddCheckBox(tribes, "Prevent Tribe Alliances");
            MaxAlliancesPerTribeTextBox = AddTextBox(tribes, "Max Alliances Per Tribe");
            MaxTribesPerAllianceTextBox = AddTextBox(tribes, "Max Tribes Per Alliance");

            // PvP
            var pvp = AddGroup(content, "PvP");
            PreventOfflinePvPIntervalTextBox = AddTextBox(pvp, "Prevent Offline PvP Interval");
            PreventOfflinePvPConnectionInvincibleIntervalTextBox = AddTextBox(pvp, "Prevent Offline PvP Connection Invincible Interval");
            IncreasePvPRespawnIntervalCheckPeriodTextBox = AddTextBox(pvp, "Increase PvP Respawn Interval Check Period");
            IncreasePvPRespawnIntervalMultiplierTextBox = AddTextBox(pvp, "Increase PvP Respawn Interval Multiplier");
            IncreasePvPRespawnIntervalBaseAmountTextBox = AddTextBox(pvp, "Increase PvP Respawn Interval Base Amount");
            bPvEAllowTribeWarCheckBox = AddCheckBox(pvp, "PvE Allow Tribe War");
            bPvEAllowTribeWarCancelCheckBox = AddCheckBox(pvp, "PvE Allow Tribe War Cancel");
            PreventOfflinePvPCheckBox = AddCheckBox(pvp, "Prevent Offline PvP");

            // Options
            var options = AddGroup(content, "Options");
            enableBattleEyeCheckBox = AddCheckBox(options, "Enable BattlEye");
            AddButton(options, "Save Settings", SaveSettingsButton_Click);
            AutoStartServerCheckBox = AddCheckBox(options, "Auto Start Server");
            AddButton(options, "Save Settings", SaveSettingsButton_Click);

            // Friendly fire
            var friendlyFire = AddGroup(content, "Friendly Fire");
            bDisableFriendlyFireCheckBox = AddCheckBox(friendlyFire, "Disable Friendly Fire");
            AllowCaveBuildingPvPCheckBox = AddCheckBox(friendlyFire, "Allow Cave Building PvP");
            bPvEDisableFriendlyFireCheckBox = AddCheckBox(friendlyFire, "PvE Disable Friendly Fire");

            // PvE
            var pve = AddGroup(content, "PvE");
            serverPVECheckBox = AddCheckBox(pve, "Server PvE");
            AllowCaveBuildingPvECheckBox = AddCheckBox(pve, "Allow Cave Building PvE");
            EnableCryoSicknessPVECheckBox = AddCheckBox(pve, "Enable Cryo Sickness PvE");
            ServerHardcoreCheckBox = AddCheckBox(pve, "Server Hardcore");
            EnableExtraStructurePreventionVolumesCheckBox = AddCheckBox(pve, "Enable Extra Structure Prevention Volumes");
            bUseSingleplayerSettingsCheckBox = AddCheckBox(pve, "Use Singleplayer Settings");
            bShowCreativeModeCheckBox = AddCheckBox(pve, "Show Creative Mode");
            DisableCustomFoldersInTributeInventoriesCheckBox = AddCheckBox(pve, "Disable Custom Folders In Tribute Inventories");
            bAllowPlatformSaddleMultiFloorsCheckBox = AddCheckBox(pve, "Allow Platform Saddle Multi Floors");
            PlatformSaddleBuildAreaBoundsMultiplierTextBox = AddTextBox(pve, "Platform Saddle Build Area Bounds Multiplier");
            MaxGateFrameOnSaddlesTextBox = AddTextBox(pve, "Max Gate Frame On Saddles");
            FuelConsumptionIntervalMultiplierTextBox = AddTextBox(pve, "Fuel Consumption Interval Multiplier");

            // Crafting and loot
            var crafting = AddGroup(content, "Crafting and Loot");
            bAllowCustomRecipesCheckBox = AddCheckBox(crafting, "Allow Custom Recipes");
            CustomRecipeEffectivenessMultiplierTextBox = AddTextBox(crafting, "Custom Recipe Effectiveness Multiplier");
            CustomRecipeSkillMultiplierTextBox = AddTextBox(crafting, "Custom Recipe Skill Multiplier");
            AllowCrateSpawnsOnTopOfStructuresCheckBox = AddCheckBox(crafting, "Allow Crate Spawns On Top Of Structures");
            RandomSupplyCratePointsCheckBox = AddCheckBox(crafting, "Random Supply Crate Points");
            SupplyCrateLootQualityMultiplierTextBox = AddTextBox(crafting, "Supply Crate Loot Quality Multiplier");
            FishingLootQualityMultiplierTextBox = AddTextBox(crafting, "Fishing Loot Quality Multiplier");
            bUseCorpseLocatorCheckBox = AddCheckBox(crafting, "Use Corpse Locator");
            PreventSpawnAnimationsCheckBox = AddCheckBox(crafting, "Prevent Spawn Animations");
            bAllowUnlimitedRespecsCheckBox = AddCheckBox(crafting, "Allow Unlimited Respecs");
            DifficultyOffsetTextBox = AddTextBox(crafting, "Difficulty Offset");
            DestroyTamesOverLevelClampTextBox = AddTextBox(crafting, "Destroy Tames Over Level Clamp");
            PreventDiseasesCheckBox = AddCheckBox(crafting, "Prevent Diseases");
            NonPermanentDiseasesCheckBox = AddCheckBox(crafting, "Non Permanent Diseases");
            OfficialDifficultyTextBox = AddTextBox(crafting, "Override Official Difficulty");
            ItemStackSizeMultiplierTextBox = AddTextBox(crafting, "Item Stack Size Multiplier");
            ItemStatClampsQualityTextBox = AddTextBox(crafting, "Item Stat Clamp: Generic Quality");
            ItemStatClampsArmourTextBox = AddTextBox(crafting, "Item Stat Clamp: Armor");
            ItemStatClampsWeaponDMGTextBox = AddTextBox(crafting, "Item Stat Clamp: Weapon Damage");
            ItemStatClampsHypothermalQualityTextBox = AddTextBox(crafting, "Item Stat Clamp: Hypothermal Insulation");
            ItemStatClampsWeightQualityTextBox = AddTextBox(crafting, "Item Stat Clamp: Weight");
            ItemStatClampsDurabilityTextBox = AddTextBox(crafting, "Item Stat Clamp: Durability");
            ItemStatClampsClipAmmoTextBox = AddTextBox(crafting, "Item Stat Clamp: Clip Ammo");
            ItemStatClampsHyperthermalQualityTextBox = AddTextBox(crafting, "Item Stat Clamp: Hyperthermal Insulation");
            CryoPodNerfCheckBox = AddCheckBox(crafting, "Cryopod Nerf");
            CryopodNerfDurationTextBox = AddTextBox(crafting, "Cryopod Nerf Duration");
            CryopodNerfDamageMultTextBox = AddTextBox(crafting, "Cryopod Nerf Damage Multiplier");
            CryopodNerfIncomingDamageMultPercentTextBox = AddTextBox(crafting, "Cryopod Nerf Incoming Damage Percent");
            OxygenSwimSpeedStatMultiplierTextBox = AddTextBox(crafting, "Oxygen Swim Speed Stat Multiplier");

            // Tribute
            var tribute = AddGroup(content, "Tribute");
            UseCorpseLifeSpanMultiplierTextBox = AddTextBox(tribute, "Corpse Life Span Multiplier");
            noTributeDownloadsCheckBox = AddCheckBox(tribute, "No Tribute Downloads");
            PreventDownloadSurvivorsCheckBox = AddCheckBox(tribute, "Prevent Download Survivors");
            PreventDownloadItemsCheckBox = AddCheckBox(tribute, "Prevent Download Items");
            PreventDownloadDinosCheckBox = AddCheckBox(tribute, "Prevent Download Dinos");
            CrossARKAllowForeignDinoDownloadsCheckBox = AddCheckBox(tribute, "Allow Foreign Dino Downloads");
            PreventUploadSurvivorsCheckBox = AddCheckBox(tribute, "Prevent Upload Survivors");
            PreventUploadItemsCheckBox = AddCheckBox(tribute, "Prevent Upload Items");
            PreventUploadDinosCheckBox = AddCheckBox(tribute, "Prevent Upload Dinos");
            MaxTributeDinosTextBox = AddTextBox(tribute, "Max Tribute Dinos");
            MaxTributeItemsTextBox = AddTextBox(tribute, "Max Tribute Items");
            AddButton(tribute, "Save Settings", SaveSettingsButton_Click);

            // Chat
            var chat = AddGroup(content, "Chat");
            globalVoiceChatCheckBox = AddCheckBox(chat, "Global Voice Chat");
            ProximityChatCheckBox = AddCheckBox(chat, "Proximity Chat");
            AlwaysNotifyPlayerLeftCheckBox = AddCheckBox(chat, "Always Notify Player Left");
            DontAlwaysNotifyPlayerJoinedCheckBox = AddCheckBox(chat, "Don't Always Notify Player Joined");
            AddButton(chat, "Save Settings", SaveSettingsButton_Click);

            // HUD
            var hud = AddGroup(content, "HUD");
            EnablePvPGammaCheckBox = AddCheckBox(hud, "Enable PvP Gamma");
            DisablePvEGammaCheckBox = AddCheckBox(hud, "Disable PvE Gamma");
            ShowFloatingDamageTextCheckBox = AddCheckBox(hud, "Show Floating Damage Text");
            AllowHitMarkersCheckBox = AddCheckBox(hud, "Allow Hit Markers");
            AllowThirdPersonPlayerCheckBox = AddCheckBox(hud, "Allow Third Person Player");
            ServerCrosshairCheckBox = AddCheckBox(hud, "Server Crosshair");
            ShowMapPlayerLocationCheckBox = AddCheckBox(hud, "Show Map Player Location");
            ServerForceNoHUDCheckBox = AddCheckBox(hud, "Force No HUD");
            AddButton(hud, "Save Settings", SaveSettingsButton_Click);

            // Player multipliers
            var player = AddGroup(content, "Player");
            AllowFlyerCarryPvECheckBox = AddCheckBox(player, "Allow Flyer Carry PvE");
            XPMultiplierTextBox = AddTextBox(player, "XP Multiplier");
            PlayerDamageMultiplierTextBox = AddTextBox(player, "Player Damage Multiplier");
            PlayerResistanceMultiplierTextBox = AddTextBox(player, "Player Resistance Multiplier");
            PlayerCharacterWaterDrainMultiplierTextBox = AddTextBox(player, "Water Drain Multiplier");
            PlayerCharacterFoodDrainMultiplierTextBox = AddTextBox(player, "Food Drain Multiplier");
            PlayerCharacterStaminaDrainMultiplierTextBox = AddTextBox(player, "Stamina Drain Multiplier");
            PlayerCharacterHealthRecoveryMultiplierTextBox = AddTextBox(player, "Health Recovery Multiplier");
            PlayerHarvestingDamageMultiplierTextBox = AddTextBox(player, "Harvesting Damage Multiplier");
            CraftingSkillBonusMultiplierTextBox = AddTextBox(player, "Crafting Skill Bonus Multiplier");
            MaxFallSpeedMultiplierTextBox = AddTextBox(player, "Max Fall Speed Multiplier");

            // Player base stats
            var baseStats = AddGroup(content, "Player Base Stats");
            basePlayerHealthTextBox = AddTextBox(baseStats, "Health");
            baseplayerStaminaTextBox = AddTextBox(baseStats, "Stamina");
            baseplayerTorpidityTextBox = AddTextBox(baseStats, "Torpidity");
            baseplayerOxygenTextBox = AddTextBox(baseStats, "Oxygen");
            baseplayerFoodTextBox = AddTextBox(baseStats, "Food");
            baseplayerWaterTextBox = AddTextBox(baseStats, "Water");
            baseplayerTemperatureTextBox = AddTextBox(baseStats, "Temperature");
            baseplayerWeightTextBox = AddTextBox(baseStats, "Weight");
            baseplayerDamageTextBox = AddTextBox(baseStats, "Damage");
            baseplayerSpeedTextBox = AddTextBox(baseStats, "Speed");
            baseplayerFortitudeTextBox = AddTextBox(baseStats, "Fortitude");
            baseplayerCraftingTextBox = AddTextBox(baseStats, "Crafting");

            // Player per level stats
            var levelStats = AddGroup(content, "Player Per Level Stats");
            bAllowSpeedLevelingCheckBox = AddCheckBox(levelStats, "Allow Speed Leveling");
            perLevelHealthTextBox = AddTextBox(levelStats, "Health");
            perLevelStaminaTextBox = AddTextBox(levelStats, "Stamina");
            perLevelTorpidityTextBox = AddTextBox(levelStats, "Torpidity");
            perLevelOxygenTextBox = AddTextBox(levelStats, "Oxygen");
            perLevelFoodTextBox = AddTextBox(levelStats, "Food");
            perLevelWaterTextBox = AddTextBox(levelStats, "Water");
            perLevelTemperatureTextBox = AddTextBox(levelStats, "Temperature");
            perLevelWeightTextBox = AddTextBox(levelStats, "Weight");
            perLevelDamageTextBox = AddTextBox(levelStats, "Damage");
            perLevelSpeedTextBox = AddTextBox(levelStats, "Speed");
            perLevelFortitudeTextBox = AddTextBox(levelStats, "Fortitude");
            perLevelCraftingTextBox = AddTextBox(levelStats, "Crafting");
            AddButton(levelStats, "Save Settings", SaveSettingsButton_Click);

            // Dino multipliers
            var dinoMultipliers = AddGroup(content, "Dino Multipliers");
            MaxTamedDinosTextBox = AddTextBox(dinoMultipliers, "Max Tamed Dinos");
            MaxPersonalTamedDinosTextBox = AddTextBox(dinoMultipliers, "Max Personal Tamed Dinos");
            DinoDamageMultiplierTextBox = AddTextBox(dinoMultipliers, "Dino Damage Multiplier");
            TamedDinoDamageMultiplierTextBox = AddTextBox(dinoMultipliers, "Tamed Dino Damage Multiplier");
            DinoResistanceMultiplierTextBox = AddTextBox(dinoMultipliers, "Dino Resistance Multiplier");
            TamedDinoResistanceMultiplierTextBox = AddTextBox(dinoMultipliers, "Tamed Dino Resistance Multiplier");
            WildDinoCharacterFoodDrainMultiplierTextBox = AddTextBox(dinoMultipliers, "Wild Dino Food Drain Multiplier");
            TamedDinoCharacterFoodDrainMultiplierTextBox = AddTextBox(dinoMultipliers, "Tamed Dino Food Drain Multiplier");
            WildDinoTorporDrainMultiplierTextBox = AddTextBox(dinoMultipliers, "Wild Dino Torpor Drain Multiplier");
            TamedDinoTorporDrainMultiplierTextBox = AddTextBox(dinoMultipliers, "Tamed Dino Torpor Drain Multiplier");
            PassiveTameIntervalMultiplierTextBox = AddTextBox(dinoMultipliers, "Passive Tame Interval Multiplier");
            PersonalTamedDinosSaddleStructureCostTextBox = AddTextBox(dinoMultipliers, "Personal Tamed Dinos Saddle Structure Cost");
            bUseTameLimitForStructuresOnlyCheckBox = AddCheckBox(dinoMultipliers, "Use Tame Limit For Structures Only");

            // Dino settings
            var dinoSettings = AddGroup(content, "Dino Settings");
            DinoCharacterFoodDrainMultiplierTextBox = AddTextBox(dinoSettings, "Dino Food Drain Multiplier");
            DinoCharacterStaminaDrainMultiplierTextBox = AddTextBox(dinoSettings, "Dino Stamina Drain Multiplier");
            DinoCharacterHealthRecoveryMultiplierTextBox = AddTextBox(dinoSettings, "Dino Health Recovery Multiplier");
            DinoHarvestingDamageMultiplierTextBox = AddTextBox(dinoSettings, "Dino Harvesting Damage Multiplier");
            DinoTurretDamageMultiplierTextBox = AddTextBox(dinoSettings, "Dino Turret Damage Multiplier");
            ForceAllowCaveFlyersCheckBox = AddCheckBox(dinoSettings, "Force Allow Cave Flyers");
            PreventMateBoostCheckBox = AddCheckBox(dinoSettings, "Prevent Mate Boost");
            DisableDinoDecayPvECheckBox = AddCheckBox(dinoSettings, "Disable Dino Decay PvE");
            AllowFlyingStaminaRecoveryCheckBox = AddCheckBox(dinoSettings, "Allow Flying Stamina Recovery");
            bUseDinoLevelUpAnimationsCheckBox = AddCheckBox(dinoSettings, "Use Dino Level Up Animations");
            AllowMultipleAttachedC4CheckBox = AddCheckBox(dinoSettings, "Allow Multiple Attached C4");
            bPvPDinoDecayCheckBox = AddCheckBox(dinoSettings, "PvP Dino Decay");
            bAllowFlyerSpeedLevelingCheckBox = AddCheckBox(dinoSettings, "Allow Flyer Speed Leveling");
            bAllowUnclaimDinosCheckBox = AddCheckBox(dinoSettings, "Allow Unclaim Dinos");
            AutoDestroyDecayedDinosCheckBox = AddCheckBox(dinoSettings, "Auto Destroy Decayed Dinos");
            PvEDinoDecayPeriodMultiplierTextBox = AddTextBox(dinoSettings, "PvE Dino Decay Period Multiplier");
            bDisableDinoRidingCheckBox = AddCheckBox(dinoSettings, "Disable Dino Riding");
            bDisableDinoTamingCheckBox = AddCheckBox(dinoSettings, "Disable Dino Taming");
            bDisableDinoBreedingCheckBox = AddCheckBox(dinoSettings, "Disable Dino Breeding");
            AllowRaidDinoFeedingCheckBox = AddCheckBox(dinoSettings, "Allow Raid Dino Feeding");
            bForceCanRideFliersCheckBox = AddCheckBox(dinoSettings, "Force Can Ride Fliers");
            DisableCryopodEnemyCheck_CheckBox = AddCheckBox(dinoSettings, "Disable Cryopod Enemy Check");
            DisableCryopodFridgeRequirement_CheckBox = AddCheckBox(dinoSettings, "Disable Cryopod Fridge Requirement");

            // Dino stats
            var dinoStats = AddGroup(content, "Dino Stats");
            WildHealth = AddTextBox(dinoStats, "Wild Health");
            WildStamina = AddTextBox(dinoStats, "Wild Stamina");
            WildOxygen = AddTextBox(dinoStats, "Wild Oxygen");
            WildFood = AddTextBox(dinoStats, "Wild Food");
            WildWeight = AddTextBox(dinoStats, "Wild Weight");
            WildDamage = AddTextBox(dinoStats, "Wild Damage");
            WildSpeed = AddTextBox(dinoStats, "Wild Speed");
            TamedHealth = AddTextBox(dinoStats, "Tamed Health");
            TamedStamina = AddTextBox(dinoStats, "Tamed Stamina");
            TamedOxygen = AddTextBox(dinoStats, "Tamed Oxygen");
            TamedFood = AddTextBox(dinoStats, "Tamed Food");
            TamedWeight = AddTextBox(dinoStats, "Tamed Weight");
            TamedDamage = AddTextBox(dinoStats, "Tamed Damage");
            TamedSpeed = AddTextBox(dinoStats, "Tamed Speed");
            TamedAddHealth = AddTextBox(dinoStats, "Tamed Add Health");
            TamedAddStamina = AddTextBox(dinoStats, "Tamed Add Stamina");
            TamedAddOxygen = AddTextBox(dinoStats, "Tamed Add Oxygen");
            TamedAddFood = AddTextBox(dinoStats, "Tamed Add Food");
            TamedAddWeight = AddTextBox(dinoStats, "Tamed Add Weight");
            TamedAddDamage = AddTextBox(dinoStats, "Tamed Add Damage");
            TamedAddSpeed = AddTextBox(dinoStats, "Tamed Add Speed");
            TamedAffinityHealth = AddTextBox(dinoStats, "Tamed Affinity Health");
            TamedAffinityStamina = AddTextBox(dinoStats, "Tamed Affinity Stamina");
            TamedAffinityOxygen = AddTextBox(dinoStats, "Tamed Affinity Oxygen");
            TamedAffinityFood = AddTextBox(dinoStats, "Tamed Affinity Food");
            TamedAffinityWeight = AddTextBox(dinoStats, "Tamed Affinity Weight");
            TamedAffinityDamage = AddTextBox(dinoStats, "Tamed Affinity Damage");
            TamedAffinitySpeed = AddTextBox(dinoStats, "Tamed Affinity Speed");
            AddButton(dinoStats, "Save Settings", SaveSettingsButton_Click);

            // Breeding
            var breeding = AddGroup(content, "Breeding");
            MatingIntervalMultiplierTextBox = AddTextBox(breeding, "Mating Interval Multiplier");
            MatingSpeedMultiplierTextBox = AddTextBox(breeding, "Mating Speed Multiplier");
            EggHatchSpeedMultiplierTextBox = AddTextBox(breeding, "Egg Hatch Speed Multiplier");
            BabyMatureSpeedMultiplierTextBox = AddTextBox(breeding, "Baby Mature Speed Multiplier");
            BabyFoodConsumptionSpeedMultiplierTextBox = AddTextBox(breeding, "Baby Food Consumption Speed Multiplier");
            DisableImprintDinoBuffCheckBox = AddCheckBox(breeding, "Disable Imprint Dino Buff");
            AllowAnyoneBabyImprintCuddleCheckBox = AddCheckBox(breeding, "Allow Anyone Baby Imprint Cuddle");
            BabyImprintingStatScaleMultiplierTextBox = AddTextBox(breeding, "Baby Imprinting Stat Scale Multiplier");
            BabyImprintAmountMultiplierTextBox = AddTextBox(breeding, "Baby Imprint Amount Multiplier");
            BabyCuddleIntervalMultiplierTextBox = AddTextBox(breeding, "Baby Cuddle Interval Multiplier");
            BabyCuddleGracePeriodMultiplierTextBox = AddTextBox(breeding, "Baby Cuddle Grace Period Multiplier");
            BabyCuddleLoseImprintQualitySpeedMultiplierTextBox = AddTextBox(breeding, "Baby Cuddle Lose Imprint Quality Speed Multiplier");
            AddButton(breeding, "Save Settings", SaveSettingsButton_Click);

            // Gathering and environment
            var environment = AddGroup(content, "Gathering and Environment");
            DinoSpawnWeightMultipliersTextBox = AddTextBox(environment, "Dino Spawn Weight Multipliers");
            TamingSpeedMultiplierTextBox = AddTextBox(environment, "Taming Speed Multiplier");
            HarvestAmountMultiplierTextBox = AddTextBox(environment, "Harvest Amount Multiplier");
            ResourcesRespawnPeriodMultiplierTextBox = AddTextBox(environment, "Resources Respawn Period Multiplier");
            ResourceNoReplenishRadiusPlayersTextBox = AddTextBox(environment, "Resource No Replenish Radius Players");
            ResourceNoReplenishRadiusStructuresTextBox = AddTextBox(environment, "Resource No Replenish Radius Structures");
            ClampResourceHarvestDamageCheckBox = AddCheckBox(environment, "Clamp Resource Harvest Damage");
            UseOptimizedHarvestingHealthCheckBox = AddCheckBox(environment, "Use Optimized Harvesting Health");
            HarvestHealthMultiplierTextBox = AddTextBox(environment, "Harvest Health Multiplier");
            BaseTemperatureMultiplierTextBox = AddTextBox(environment, "Base Temperature Multiplier");
            DayCycleSpeedScaleTextBox = AddTextBox(environment, "Day Cycle Speed Scale");
            DayTimeSpeedScaleTextBox = AddTextBox(environment, "Day Time Speed Scale");
            NightTimeSpeedScaleTextBox = AddTextBox(environment, "Night Time Speed Scale");
            DisableWeatherFogCheckBox = AddCheckBox(environment, "Disable Weather Fog");
            GlobalSpoilingTimeMultiplierTextBox = AddTextBox(environment, "Global Spoiling Time Multiplier");
            ClampItemSpoilingTimesCheckBox = AddCheckBox(environment, "Clamp Item Spoiling Times");
            GlobalItemDecompositionTimeMultiplierTextBox = AddTextBox(environment, "Global Item Decomposition Time Multiplier");
            GlobalCorpseDecompositionTimeMultiplierTextBox = AddTextBox(environment, "Global Corpse Decomposition Time Multiplier");
            CropDecaySpeedMultiplierTextBox = AddTextBox(environment, "Crop Decay Speed Multiplier");
            CropGrowthSpeedMultiplierTextBox = AddTextBox(environment, "Crop Growth Speed Multiplier");
            LayEggIntervalMultiplierTextBox = AddTextBox(environment, "Lay Egg Interval Multiplier");
            PoopIntervalMultiplierTextBox = AddTextBox(environment, "Poop Interval Multiplier");
            HairGrowthSpeedMultiplierTextBox = AddTextBox(environment, "Hair Growth Speed Multiplier");
            GenericXPMultiplierTextBox = AddTextBox(environment, "Generic XP Multiplier");
            CraftXPMultiplierTextBox = AddTextBox(environment, "Craft XP Multiplier");
            HarvestXPMultiplierTextBox = AddTextBox(environment, "Harvest XP Multiplier");
            KillXPMultiplierTextBox = AddTextBox(environment, "Kill XP Multiplier");
            SpecialXPMultiplierTextBox = AddTextBox(environment, "Special XP Multiplier");
            AddButton(environment, "Save Settings", SaveSettingsButton_Click);

            // Structures
            var structures = AddGroup(content, "Structures");
            bDisableStructurePlacementCollisionCheckBox = AddCheckBox(structures, "Disable Structure Placement Collision");
            IgnoreLimitMaxStructuresInRangeTypeFlagCheckBox = AddCheckBox(structures, "Ignore Limit Max Structures In Range Type Flag");
            StructureResistanceMultiplierTextBox = AddTextBox(structures, "Structure Resistance Multiplier");
            StructureDamageMultiplierTextBox = AddTextBox(structures, "Structure Damage Multiplier");
            StructureDamageRepairCooldownTextBox = AddTextBox(structures, "Structure Damage Repair Cooldown");
            PvPZoneStructureDamageMultiplierTextBox = AddTextBox(structures, "PvP Zone Structure Damage Multiplier");
            TheMaxStructuresInRangeTextBox = AddTextBox(structures, "Max Structures In Range");
            PerPlatformMaxStructuresMultiplierTextBox = AddTextBox(structures, "Per Platform Max Structures Multiplier");
            MaxPlatformSaddleStructureLimitTextBox = AddTextBox(structures, "Max Platform Saddle Structure Limit");
            OverrideStructurePlatformPreventionCheckBox = AddCheckBox(structures, "Override Structure Platform Prevention");
            bFlyerPlatformAllowUnalignedDinoBasingCheckBox = AddCheckBox(structures, "Flyer Platform Allow Unaligned Dino Basing");
            PvEAllowStructuresAtSupplyDropsCheckBox = AddCheckBox(structures, "PvE Allow Structures At Supply Drops");
            PvEStructureDecayPeriodMultiplierTextBox = AddTextBox(structures, "PvE Structure Decay Period Multiplier");
            AutoDestroyOldStructuresMultiplierTextBox = AddTextBox(structures, "Auto Destroy Old Structures Multiplier");
            OnlyAutoDestroyCoreStructuresCheckBox = AddCheckBox(structures, "Only Auto Destroy Core Structures");
            OnlyDecayUnsnappedCoreStructuresCheckBox = AddCheckBox(structures, "Only Decay Unsnapped Core Structures");
            FastDecayUnsnappedCoreStructuresCheckBox = AddCheckBox(structures, "Fast Decay Unsnapped Core Structures");
            FastDecayIntervalTextBox = AddTextBox(structures, "Fast Decay Interval");
            ForceAllStructureLockingCheckBox = AddCheckBox(structures, "Force All Structure Locking");
            bPassiveDefensesDamageRiderlessDinosCheckBox = AddCheckBox(structures, "Passive Defenses Damage Riderless Dinos");
            PvPStructureDecayCheckBox = AddCheckBox(structures, "PvP Structure Decay");
            DisableStructureDecayPvECheckBox = AddCheckBox(structures, "Disable Structure Decay PvE");
            bLimitTurretsInRangeCheckBox = AddCheckBox(structures, "Limit Turrets In Range");
            bHardLimitTurretsInRangeCheckBox = AddCheckBox(structures, "Hard Limit Turrets In Range");
            LimitTurretsNumTextBox = AddTextBox(structures, "Limit Turrets Number");
            AlwaysAllowStructurePickupCheckBox = AddCheckBox(structures, "Always Allow Structure Pickup");
            StructurePickupTimeAfterPlacementTextBox = AddTextBox(structures, "Structure Pickup Time After Placement");
            StructurePickupHoldDurationTextBox = AddTextBox(structures, "Structure Pickup Hold Duration");
            LimitGeneratorsRangeTextBox = AddTextBox(structures, "Limit Generators Range");
            LimitGeneratorsNumTextBox = AddTextBox(structures, "Limit Generators Number");

            // Game.ini editor
            var gameIni = AddGroup(content, "Game.ini");
            gameIniTextBox = AddEditor(gameIni);
            var gameIniButtons = new WrapPanel();
            gameIni.Children.Add(gameIniButtons);
            AddButton(gameIniButtons, "Apply", ApplyGameiniButtonClick);
            AddButton(gameIniButtons, "Read File", ReadFileGameIni);
            AddButton(gameIniButtons, "Search", SearchButtonGameClick);
            searchGameTermTextBox = AddTextBox(gameIni, "Search Term");

            // GameUserSettings.ini editor
            var gusIni = AddGroup(content, "GameUserSettings.ini");
            AddButton(gusIni, "Apply", ApplyGUSSettingButtonClick);
            gameUserSettingsTextBox = AddEditor(gusIni);
            AddButton(gusIni, "Open File", OpenGUSIniButtonClick);
            searchTermTextBox = AddTextBox(gusIni, "Search Term");
            AddButton(gusIni, "Search", SearchButtonClick);

            // Tools
            var tools = AddGroup(content, "Tools");
            var toolButtons = new WrapPanel();
            tools.Children.Add(toolButtons);
            AddButton(toolButtons, "Client Settings", OpenClientSettingsClick);
            StartDiscordButton = AddButton(toolButtons, "Start Discord Bot", startDiscordBotAsyncClick);
            AddButton(toolButtons, "Donate", openDonateClick);
            AddButton(toolButtons, "RCON", openRconButtonClick);
            ServerComboBox = AddComboBox(tools, "Server");
            AddButton(tools, "Connect", ConnectButton_Click);
            profileNameTextBox = AddTextBox(tools, "Profile Name");
            profileNameTextBox.LostFocus += ProfileNameTextBox_LostFocus;
            var profileButtons = new WrapPanel();
            tools.Children.Add(profileButtons);
            AddButton(profileButtons, "Add Profile", AddProfileCreatorLogic_Click);
            AddButton(profileButtons, "Remove Profile", RemoveProfileCreatorLogic_Click);
            AddButton(profileButtons, "Save Recovery", OpenSaveRecoveryClick);
            StopDiscordBotButton = AddButton(profileButtons, "Stop Discord Bot", stopDiscordBotAsyncClick);
            currentVersionTextBox = AddTextBox(tools, "Current Version");
            serverStatusBox = AddTextBox(tools, "Server Status");
            var bottomButtons = new WrapPanel();
            tools.Children.Add(bottomButtons);
            VersionUpdateButton = AddButton(bottomButtons, "Update", updateButtonClick);
            AddButton(bottomButtons, "Shutdown", shutdownClick);
            ServerMonitorButton = AddButton(bottomButtons, "Server Monitor", openServerMonitorClick);
            OpenIniLocation = AddButton(bottomButtons, "Open Ini Location", OpenIniLocationClick);
            ImportButton = AddButton(bottomButtons, "Import", ImportButton_Click);
        }

        /// <summary>
        /// Wraps a titled GroupBox around a StackPanel and returns the inner StackPanel, not the
        /// GroupBox. Callers add rows to the returned panel. A caller that needs to hide or restyle
        /// the whole group has no reference to it.
        /// </summary>
        private static StackPanel AddGroup(Panel host, string header)
        {
            // The inner margin keeps rows off the GroupBox border. The GroupBox gets its own
            // margin of the same size, which spaces the groups apart in the outer stack.
            var panel = new StackPanel { Margin = new Thickness(4) };
            // The GroupBox is attached to the host at once and never stored, so groups appear in
            // the order AddGroup is called.
            host.Children.Add(new GroupBox { Header = header, Content = panel, Margin = new Thickness(4) });
            // Returning the inner StackPanel lets every other helper take a plain Panel and stack
            // its rows top to bottom inside the group.
            return panel;
        }

        /// <summary>
        /// Adds one caption-plus-input row and returns only the TextBox, so the caption cannot be
        /// reached later. The label is docked left at a fixed 300 width. The TextBox is added last,
        /// so the DockPanel's default last-child fill stretches it over the rest of the row. A
        /// caption longer than 300 units is clipped rather than pushing the box.
        /// </summary>
        private static TextBox AddTextBox(Panel panel, string caption)
        {
            // The vertical margin spaces the rows. The same row margin is used in AddComboBox so
            // the two kinds of row line up.
            var row = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
            // A fixed width, not auto-size, makes every caption column the same width in every
            // group, so all input boxes start at the same horizontal position. Centring aligns the
            // caption with the taller TextBox.
            var label = new TextBlock { Text = caption, Width = 300, VerticalAlignment = VerticalAlignment.Center };
            // Dock is an attached property read during layout, so setting it before or after
            // adding makes no difference. What matters is that the label is added before the
            // TextBox.
            DockPanel.SetDock(label, Dock.Left);
            // The label goes in first so that the TextBox ends up as the last child and receives
            // the remaining width.
            row.Children.Add(label);
            var textBox = new TextBox();
            row.Children.Add(textBox);
            // The finished row joins the panel only after both children are in place, and rows
            // stack in call order.
            panel.Children.Add(row);
            // Only the TextBox goes back to the caller. The row and label stay reachable only
            // through the visual tree.
            return textBox;
        }

        /// <summary>
        /// Same row layout as AddTextBox. No items are added here, so the returned ComboBox stays
        /// empty until other code fills it.
        /// </summary>
        private static ComboBox AddComboBox(Panel panel, string caption)
        {
            // The margin matches AddTextBox so combo rows and text rows keep the same vertical
            // rhythm.
            var row = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
            var label = new TextBlock { Text = caption, Width = 300, VerticalAlignment = VerticalAlignment.Center };
            DockPanel.SetDock(label, Dock.Left);
            row.Children.Add(label);
            // IsEditable stays at its default of false, so the user can only pick listed items.
            // With no items, nothing can be picked.
            var comboBox = new ComboBox();
            row.Children.Add(comboBox);
            panel.Children.Add(row);
            // Returned empty. CrossPlayOptionComboBox gets its items right after this call, while
            // ServerComboBox gets none here.
            return comboBox;
        }

        /// <summary>
        /// The caption is the CheckBox content, so clicking the text toggles it too. IsChecked
        /// starts unset and is not given a value here.
        /// </summary>
        private static CheckBox AddCheckBox(Panel panel, string caption)
        {
            // There is no DockPanel row and no 300-wide caption column, so the box sits at the
            // panel's left edge. The vertical margin matches the text rows.
            var checkBox = new CheckBox { Content = caption, Margin = new Thickness(0, 2, 0, 2) };
            panel.Children.Add(checkBox);
            // Returned so the caller can keep it in a field. Every AddCheckBox call in this window
            // stores the result.
            return checkBox;
        }

        /// <summary>
        /// Attaches the handler and adds the button in one call. The same handler may be passed for
        /// several buttons, as Save Settings is, and each button raises it on its own. The return
        /// value can be ignored when no field needs the button.
        /// </summary>
        private static Button AddButton(Panel panel, string caption, RoutedEventHandler click)
        {
            // The horizontal padding widens short captions like "_" and "X" so they stay
            // clickable.
            var button = new Button { Content = caption, Margin = new Thickness(2), Padding = new Thickness(8, 2, 8, 2) };
            // One delegate subscribed to several buttons runs once for each click on whichever
            // button was pressed. The sender argument tells which copy was clicked.
            button.Click += click;
            // Buttons passed a WrapPanel flow left to right and wrap. Buttons passed a group's
            // StackPanel each take a full-width row.
            panel.Children.Add(button);
            // Many callers drop this value. Only buttons that later code must reach, such as
            // StartDiscordButton and VersionUpdateButton, are kept.
            return button;
        }

        /// <summary>
        /// Multi-line editor for a raw ini file. AcceptsReturn lets Enter add a newline instead of
        /// being ignored. AcceptsTab keeps Tab as text rather than moving focus. The fixed 300
        /// height matters: inside the outer vertical ScrollViewer the editor would otherwise be
        /// measured with unlimited height, grow to fit the whole file, and never show its own
        /// scroll bars.
        /// </summary>
        private static TextBox AddEditor(Panel panel)
        {
            // TextWrapping is left at its default of no wrapping, so long ini lines stay on one
            // line and the horizontal scroll bar appears instead.
            var editor = new TextBox
            {
                AcceptsReturn = true,
                AcceptsTab = true,
                Height = 300,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            // Added straight to the panel with no caption row, unlike AddTextBox, so the editor
            // spans the group's full width.
            panel.Children.Add(editor);
            // The Game.ini and GameUserSettings.ini groups each keep their returned editor in a
            // field, which is how the Apply, Read File and Search handlers reach the text.
            return editor;
        }
    }
}
