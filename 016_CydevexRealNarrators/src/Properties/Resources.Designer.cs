namespace Cydevex.RealNarrators.Properties {
    /// <summary>
    ///   厳密に型指定されたリソース クラスです。文字列を検索するなどのために使用します。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Cydevex.RealNarrators.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AboutView_FirstPartyHeader {
            get {
                return ResourceManager.GetString("AboutView_FirstPartyHeader", resourceCulture);
            }
        }
        
        public static string AboutView_ThirdPartyHeader {
            get {
                return ResourceManager.GetString("AboutView_ThirdPartyHeader", resourceCulture);
            }
        }
        
        public static string AboutView_WindowTitle {
            get {
                return ResourceManager.GetString("AboutView_WindowTitle", resourceCulture);
            }
        }
        
        public static string ActivationDialogService_ContinueOfflineTaskDialogCaption {
            get {
                return ResourceManager.GetString("ActivationDialogService_ContinueOfflineTaskDialogCaption", resourceCulture);
            }
        }
        
        public static string ActivationDialogService_ContinueOfflineTaskDialogContinueText {
            get {
                return ResourceManager.GetString("ActivationDialogService_ContinueOfflineTaskDialogContinueText", resourceCulture);
            }
        }
        
        public static string ActivationDialogService_ContinueOfflineTaskDialogExitText {
            get {
                return ResourceManager.GetString("ActivationDialogService_ContinueOfflineTaskDialogExitText", resourceCulture);
            }
        }
        
        public static string ActivationDialogService_ContinueOfflineTaskDialogInstructionText {
            get {
                return ResourceManager.GetString("ActivationDialogService_ContinueOfflineTaskDialogInstructionText", resourceCulture);
            }
        }
        
        public static string ActivationDialogService_ContinueOfflineTaskDialogText {
            get {
                return ResourceManager.GetString("ActivationDialogService_ContinueOfflineTaskDialogText", resourceCulture);
            }
        }
        
        public static string ActivationDialogService_SelectTaskDialogCaption {
            get {
                return ResourceManager.GetString("ActivationDialogService_SelectTaskDialogCaption", resourceCulture);
            }
        }
        
        public static string ActivationDialogService_SelectTaskDialogExitText {
            get {
                return ResourceManager.GetString("ActivationDialogService_SelectTaskDialogExitText", resourceCulture);
            }
        }
        
        public static string ActivationDialogService_SelectTaskDialogInstructionText {
            get {
                return ResourceManager.GetString("ActivationDialogService_SelectTaskDialogInstructionText", resourceCulture);
            }
        }
        
        public static string ActivationDialogService_SelectTaskDialogOfflineRequestText {
            get {
                return ResourceManager.GetString("ActivationDialogService_SelectTaskDialogOfflineRequestText", resourceCulture);
            }
        }
        
        public static string ActivationDialogService_SelectTaskDialogOfflineResponseText {
            get {
                return ResourceManager.GetString("ActivationDialogService_SelectTaskDialogOfflineResponseText", resourceCulture);
            }
        }
        
        public static string ActivationDialogService_SelectTaskDialogOnlineText {
            get {
                return ResourceManager.GetString("ActivationDialogService_SelectTaskDialogOnlineText", resourceCulture);
            }
        }
        
        public static string ActivationDialogService_SelectTaskDialogText {
            get {
                return ResourceManager.GetString("ActivationDialogService_SelectTaskDialogText", resourceCulture);
            }
        }
        
        public static string ActivationRequestView_AddressLabelContent {
            get {
                return ResourceManager.GetString("ActivationRequestView_AddressLabelContent", resourceCulture);
            }
        }
        
        public static string ActivationRequestView_CancelContent {
            get {
                return ResourceManager.GetString("ActivationRequestView_CancelContent", resourceCulture);
            }
        }
        
        public static string ActivationRequestView_CheckEmpty {
            get {
                return ResourceManager.GetString("ActivationRequestView_CheckEmpty", resourceCulture);
            }
        }
        
        public static string ActivationRequestView_CheckMail {
            get {
                return ResourceManager.GetString("ActivationRequestView_CheckMail", resourceCulture);
            }
        }
        
        public static string ActivationRequestView_ClosingCancelCaption {
            get {
                return ResourceManager.GetString("ActivationRequestView_ClosingCancelCaption", resourceCulture);
            }
        }
        
        public static string ActivationRequestView_ClosingCancelMessage {
            get {
                return ResourceManager.GetString("ActivationRequestView_ClosingCancelMessage", resourceCulture);
            }
        }
        
        public static string ActivationRequestView_ContinueContent {
            get {
                return ResourceManager.GetString("ActivationRequestView_ContinueContent", resourceCulture);
            }
        }
        
        public static string ActivationRequestView_DivisionLabelContent {
            get {
                return ResourceManager.GetString("ActivationRequestView_DivisionLabelContent", resourceCulture);
            }
        }
        
        public static string ActivationRequestView_MailAddressLabelContent {
            get {
                return ResourceManager.GetString("ActivationRequestView_MailAddressLabelContent", resourceCulture);
            }
        }
        
        public static string ActivationRequestView_NameLabelContent {
            get {
                return ResourceManager.GetString("ActivationRequestView_NameLabelContent", resourceCulture);
            }
        }
        
        public static string ActivationRequestView_OrgNameLabelContent {
            get {
                return ResourceManager.GetString("ActivationRequestView_OrgNameLabelContent", resourceCulture);
            }
        }
        
        public static string ActivationRequestView_ShopLabelContent {
            get {
                return ResourceManager.GetString("ActivationRequestView_ShopLabelContent", resourceCulture);
            }
        }
        
        public static string ActivationRequestView_TelLabelContent {
            get {
                return ResourceManager.GetString("ActivationRequestView_TelLabelContent", resourceCulture);
            }
        }
        
        public static string ActivationRequestView_WindowTitle {
            get {
                return ResourceManager.GetString("ActivationRequestView_WindowTitle", resourceCulture);
            }
        }
        
        public static string AppendixToolView_ButtonOpenVideoCombineContentDisable {
            get {
                return ResourceManager.GetString("AppendixToolView_ButtonOpenVideoCombineContentDisable", resourceCulture);
            }
        }
        
        public static string AppendixToolView_ButtonOpenVideoCombineContentEnable {
            get {
                return ResourceManager.GetString("AppendixToolView_ButtonOpenVideoCombineContentEnable", resourceCulture);
            }
        }
        
        public static string AppendixToolView_LabelVideoCombineToolContent {
            get {
                return ResourceManager.GetString("AppendixToolView_LabelVideoCombineToolContent", resourceCulture);
            }
        }
        
        public static string ApplicationSlideShowSettingView_ButtonResetContent {
            get {
                return ResourceManager.GetString("ApplicationSlideShowSettingView_ButtonResetContent", resourceCulture);
            }
        }
        
        public static string ApplicationSlideShowSettingView_ButtonSaveContent {
            get {
                return ResourceManager.GetString("ApplicationSlideShowSettingView_ButtonSaveContent", resourceCulture);
            }
        }
        
        public static string ApplicationSlideShowSettingView_LabelModeContent {
            get {
                return ResourceManager.GetString("ApplicationSlideShowSettingView_LabelModeContent", resourceCulture);
            }
        }
        
        public static string ApplicationSlideShowSettingView_TextBlockDescriptionText {
            get {
                return ResourceManager.GetString("ApplicationSlideShowSettingView_TextBlockDescriptionText", resourceCulture);
            }
        }
        
        public static string ApplicationSlideShowSettingView_TextBoxModeDescriptionText {
            get {
                return ResourceManager.GetString("ApplicationSlideShowSettingView_TextBoxModeDescriptionText", resourceCulture);
            }
        }
        
        public static string ApplicationSlideShowSettingView_TextBoxTypeDescriptionTextBox {
            get {
                return ResourceManager.GetString("ApplicationSlideShowSettingView_TextBoxTypeDescriptionTextBox", resourceCulture);
            }
        }
        
        public static string AutoCloseMessageView_Close {
            get {
                return ResourceManager.GetString("AutoCloseMessageView_Close", resourceCulture);
            }
        }
        
        public static string AutoCloseMessageView_CloseAfter {
            get {
                return ResourceManager.GetString("AutoCloseMessageView_CloseAfter", resourceCulture);
            }
        }
        
        public static string AutoCloseMessageView_Message {
            get {
                return ResourceManager.GetString("AutoCloseMessageView_Message", resourceCulture);
            }
        }
        
        public static string AutoCloseMessageView_WindowTitle {
            get {
                return ResourceManager.GetString("AutoCloseMessageView_WindowTitle", resourceCulture);
            }
        }
        
        public static string AzureKeyView_CheckKeyContent {
            get {
                return ResourceManager.GetString("AzureKeyView_CheckKeyContent", resourceCulture);
            }
        }
        
        public static string AzureKeyView_Description {
            get {
                return ResourceManager.GetString("AzureKeyView_Description", resourceCulture);
            }
        }
        
        public static string AzureKeyView_LinkText {
            get {
                return ResourceManager.GetString("AzureKeyView_LinkText", resourceCulture);
            }
        }
        
        public static string AzureKeyView_WindowTitle {
            get {
                return ResourceManager.GetString("AzureKeyView_WindowTitle", resourceCulture);
            }
        }
        
        public static string BgmSelectDialogService_BgmFile {
            get {
                return ResourceManager.GetString("BgmSelectDialogService_BgmFile", resourceCulture);
            }
        }
        
        public static string BgmSelectDialogService_Mp3 {
            get {
                return ResourceManager.GetString("BgmSelectDialogService_Mp3", resourceCulture);
            }
        }
        
        public static string BgmSelectDialogService_Mp4 {
            get {
                return ResourceManager.GetString("BgmSelectDialogService_Mp4", resourceCulture);
            }
        }
        
        public static string BgmSelectDialogService_Wav {
            get {
                return ResourceManager.GetString("BgmSelectDialogService_Wav", resourceCulture);
            }
        }
        
        public static string BgmSelectDialogService_Wma {
            get {
                return ResourceManager.GetString("BgmSelectDialogService_Wma", resourceCulture);
            }
        }
        
        public static string BootStrap_FixJanapenseVoiceSetting {
            get {
                return ResourceManager.GetString("BootStrap_FixJanapenseVoiceSetting", resourceCulture);
            }
        }
        
        public static string BootStrap_FixSapiVoiceSettings {
            get {
                return ResourceManager.GetString("BootStrap_FixSapiVoiceSettings", resourceCulture);
            }
        }
        
        public static string BootStrap_FixSlideshowSetting {
            get {
                return ResourceManager.GetString("BootStrap_FixSlideshowSetting", resourceCulture);
            }
        }
        
        public static string BootStrap_FixWindowSetting {
            get {
                return ResourceManager.GetString("BootStrap_FixWindowSetting", resourceCulture);
            }
        }
        
        public static string BootStrap_InitializeMainWindow {
            get {
                return ResourceManager.GetString("BootStrap_InitializeMainWindow", resourceCulture);
            }
        }
        
        public static string BootStrap_InitializeModuleCheck {
            get {
                return ResourceManager.GetString("BootStrap_InitializeModuleCheck", resourceCulture);
            }
        }
        
        public static string BootStrap_InitializePLaylist {
            get {
                return ResourceManager.GetString("BootStrap_InitializePLaylist", resourceCulture);
            }
        }
        
        public static string BootStrap_InitializePowerPoint {
            get {
                return ResourceManager.GetString("BootStrap_InitializePowerPoint", resourceCulture);
            }
        }
        
        public static string BootStrap_InitializePptApp {
            get {
                return ResourceManager.GetString("BootStrap_InitializePptApp", resourceCulture);
            }
        }
        
        public static string BootStrap_InitializeProgramModule {
            get {
                return ResourceManager.GetString("BootStrap_InitializeProgramModule", resourceCulture);
            }
        }
        
        public static string BootStrap_InitializeSettings {
            get {
                return ResourceManager.GetString("BootStrap_InitializeSettings", resourceCulture);
            }
        }
        
        public static string BootStrap_InitializeStart {
            get {
                return ResourceManager.GetString("BootStrap_InitializeStart", resourceCulture);
            }
        }
        
        public static string BootStrap_InitializeUserRegistration {
            get {
                return ResourceManager.GetString("BootStrap_InitializeUserRegistration", resourceCulture);
            }
        }
        
        public static string BootStrap_ModuleCheckErrorCaption {
            get {
                return ResourceManager.GetString("BootStrap_ModuleCheckErrorCaption", resourceCulture);
            }
        }
        
        public static string BootStrap_ModuleCheckErrorMessage {
            get {
                return ResourceManager.GetString("BootStrap_ModuleCheckErrorMessage", resourceCulture);
            }
        }
        
        public static string CaptionSettingView_ButtonResetContent {
            get {
                return ResourceManager.GetString("CaptionSettingView_ButtonResetContent", resourceCulture);
            }
        }
        
        public static string CaptionSettingView_ButtonSaveContent {
            get {
                return ResourceManager.GetString("CaptionSettingView_ButtonSaveContent", resourceCulture);
            }
        }
        
        public static string CaptionSettingView_CheckBoxShowCaptipnContent {
            get {
                return ResourceManager.GetString("CaptionSettingView_CheckBoxShowCaptipnContent", resourceCulture);
            }
        }
        
        public static string CaptionSettingView_CheckBoxSplitCaptionContent {
            get {
                return ResourceManager.GetString("CaptionSettingView_CheckBoxSplitCaptionContent", resourceCulture);
            }
        }
        
        public static string CaptionSettingView_LabelCaptionBackgroungColorContent {
            get {
                return ResourceManager.GetString("CaptionSettingView_LabelCaptionBackgroungColorContent", resourceCulture);
            }
        }
        
        public static string CaptionSettingView_LabelCaptionFontColorContent {
            get {
                return ResourceManager.GetString("CaptionSettingView_LabelCaptionFontColorContent", resourceCulture);
            }
        }
        
        public static string CaptionSettingView_LabelCaptionFontContent {
            get {
                return ResourceManager.GetString("CaptionSettingView_LabelCaptionFontContent", resourceCulture);
            }
        }
        
        public static string CaptionSettingView_LabelCaptionPositionContent {
            get {
                return ResourceManager.GetString("CaptionSettingView_LabelCaptionPositionContent", resourceCulture);
            }
        }
        
        public static string CaptionSettingView_LabelCaptionSampleContent {
            get {
                return ResourceManager.GetString("CaptionSettingView_LabelCaptionSampleContent", resourceCulture);
            }
        }
        
        public static string CaptionSettingView_LabelOpacityContent {
            get {
                return ResourceManager.GetString("CaptionSettingView_LabelOpacityContent", resourceCulture);
            }
        }
        
        public static string CaptionSettingView_LabelShowCaptionContent {
            get {
                return ResourceManager.GetString("CaptionSettingView_LabelShowCaptionContent", resourceCulture);
            }
        }
        
        public static string CaptionSettingView_LabelSplitCaptionContent {
            get {
                return ResourceManager.GetString("CaptionSettingView_LabelSplitCaptionContent", resourceCulture);
            }
        }
        
        public static string CaptionSettingView_TextBlockHighOpacityText {
            get {
                return ResourceManager.GetString("CaptionSettingView_TextBlockHighOpacityText", resourceCulture);
            }
        }
        
        public static string CaptionSettingView_TextBlockLowOpacityText {
            get {
                return ResourceManager.GetString("CaptionSettingView_TextBlockLowOpacityText", resourceCulture);
            }
        }
        
        public static string CaptionSettingView_TextBoxCaptionSampleText {
            get {
                return ResourceManager.GetString("CaptionSettingView_TextBoxCaptionSampleText", resourceCulture);
            }
        }
        
        public static string CaptionView_BottomButtonContent {
            get {
                return ResourceManager.GetString("CaptionView_BottomButtonContent", resourceCulture);
            }
        }
        
        public static string CaptionView_HideButtonContent {
            get {
                return ResourceManager.GetString("CaptionView_HideButtonContent", resourceCulture);
            }
        }
        
        public static string CaptionView_NextButtonContent {
            get {
                return ResourceManager.GetString("CaptionView_NextButtonContent", resourceCulture);
            }
        }
        
        public static string CaptionView_PauseButtonContent {
            get {
                return ResourceManager.GetString("CaptionView_PauseButtonContent", resourceCulture);
            }
        }
        
        public static string CaptionView_PlayButtonContent {
            get {
                return ResourceManager.GetString("CaptionView_PlayButtonContent", resourceCulture);
            }
        }
        
        public static string CaptionView_PrevButtonContent {
            get {
                return ResourceManager.GetString("CaptionView_PrevButtonContent", resourceCulture);
            }
        }
        
        public static string CaptionView_StopButtonContent {
            get {
                return ResourceManager.GetString("CaptionView_StopButtonContent", resourceCulture);
            }
        }
        
        public static string CaptionView_TopButtonContent {
            get {
                return ResourceManager.GetString("CaptionView_TopButtonContent", resourceCulture);
            }
        }
        
        public static string DictionaryDialogs_Csv {
            get {
                return ResourceManager.GetString("DictionaryDialogs_Csv", resourceCulture);
            }
        }
        
        public static string DictionaryDialogs_DictionaryFile {
            get {
                return ResourceManager.GetString("DictionaryDialogs_DictionaryFile", resourceCulture);
            }
        }
        
        public static string DictionaryDialogs_Txt {
            get {
                return ResourceManager.GetString("DictionaryDialogs_Txt", resourceCulture);
            }
        }
        
        public static string DictionaryManagerView_ButtonCloseContent {
            get {
                return ResourceManager.GetString("DictionaryManagerView_ButtonCloseContent", resourceCulture);
            }
        }
        
        public static string DictionaryManagerView_ButtonSaveContent {
            get {
                return ResourceManager.GetString("DictionaryManagerView_ButtonSaveContent", resourceCulture);
            }
        }
        
        public static string DictionaryManagerView_FindContent {
            get {
                return ResourceManager.GetString("DictionaryManagerView_FindContent", resourceCulture);
            }
        }
        
        public static string DictionaryManagerView_WindowTitle {
            get {
                return ResourceManager.GetString("DictionaryManagerView_WindowTitle", resourceCulture);
            }
        }
        
        public static string DrawingFontToStyleTextConverter_Bold {
            get {
                return ResourceManager.GetString("DrawingFontToStyleTextConverter_Bold", resourceCulture);
            }
        }
        
        public static string DrawingFontToStyleTextConverter_BoldItalic {
            get {
                return ResourceManager.GetString("DrawingFontToStyleTextConverter_BoldItalic", resourceCulture);
            }
        }
        
        public static string DrawingFontToStyleTextConverter_Italic {
            get {
                return ResourceManager.GetString("DrawingFontToStyleTextConverter_Italic", resourceCulture);
            }
        }
        
        public static string DrawingFontToStyleTextConverter_Normal {
            get {
                return ResourceManager.GetString("DrawingFontToStyleTextConverter_Normal", resourceCulture);
            }
        }
        
        public static string EditAnimationListView_ButtonRefreshContent {
            get {
                return ResourceManager.GetString("EditAnimationListView_ButtonRefreshContent", resourceCulture);
            }
        }
        
        public static string EditAnimationListView_EditAnimationListViewResourceRn3AnimationDetailNull {
            get {
                return ResourceManager.GetString("EditAnimationListView_EditAnimationListViewResourceRn3AnimationDetailNull", resourceCulture);
            }
        }
        
        public static string EditAnimationListView_Rn3AnimationSummaryBgm {
            get {
                return ResourceManager.GetString("EditAnimationListView_Rn3AnimationSummaryBgm", resourceCulture);
            }
        }
        
        public static string EditAnimationListView_Rn3AnimationSummaryCaption {
            get {
                return ResourceManager.GetString("EditAnimationListView_Rn3AnimationSummaryCaption", resourceCulture);
            }
        }
        
        public static string EditAnimationListView_Rn3AnimationSummaryEffect {
            get {
                return ResourceManager.GetString("EditAnimationListView_Rn3AnimationSummaryEffect", resourceCulture);
            }
        }
        
        public static string EditAnimationListView_Rn3AnimationSummaryNarration {
            get {
                return ResourceManager.GetString("EditAnimationListView_Rn3AnimationSummaryNarration", resourceCulture);
            }
        }
        
        public static string EditAnimationListView_TextBlockDescriptionText {
            get {
                return ResourceManager.GetString("EditAnimationListView_TextBlockDescriptionText", resourceCulture);
            }
        }
        
        public static string EditBookmarkView_ButtonInputBookmarkContentLeft {
            get {
                return ResourceManager.GetString("EditBookmarkView_ButtonInputBookmarkContentLeft", resourceCulture);
            }
        }
        
        public static string EditBookmarkView_ButtonUseBookmarkContent {
            get {
                return ResourceManager.GetString("EditBookmarkView_ButtonUseBookmarkContent", resourceCulture);
            }
        }
        
        public static string EditBookmarkView_ButtonUseMediaContent {
            get {
                return ResourceManager.GetString("EditBookmarkView_ButtonUseMediaContent", resourceCulture);
            }
        }
        
        public static string EditBookmarkView_LabelBookmarkNameContent {
            get {
                return ResourceManager.GetString("EditBookmarkView_LabelBookmarkNameContent", resourceCulture);
            }
        }
        
        public static string EditBookmarkView_LabelBookmarkPositionContent {
            get {
                return ResourceManager.GetString("EditBookmarkView_LabelBookmarkPositionContent", resourceCulture);
            }
        }
        
        public static string EditBookmarkView_LabelMediaIdContent {
            get {
                return ResourceManager.GetString("EditBookmarkView_LabelMediaIdContent", resourceCulture);
            }
        }
        
        public static string EditBookmarkView_LabelMediaLengthContent {
            get {
                return ResourceManager.GetString("EditBookmarkView_LabelMediaLengthContent", resourceCulture);
            }
        }
        
        public static string EditBookmarkView_LabelMediaNameContent {
            get {
                return ResourceManager.GetString("EditBookmarkView_LabelMediaNameContent", resourceCulture);
            }
        }
        
        public static string EditBookmarkView_MediaNameNull {
            get {
                return ResourceManager.GetString("EditBookmarkView_MediaNameNull", resourceCulture);
            }
        }
        
        public static string EditBookmarkView_TextBlockInputPositionText {
            get {
                return ResourceManager.GetString("EditBookmarkView_TextBlockInputPositionText", resourceCulture);
            }
        }
        
        public static string EditBookmarkView_TextBlockNoBookmarkText {
            get {
                return ResourceManager.GetString("EditBookmarkView_TextBlockNoBookmarkText", resourceCulture);
            }
        }
        
        public static string EditBookmarkView_TextBlockNoMediaText {
            get {
                return ResourceManager.GetString("EditBookmarkView_TextBlockNoMediaText", resourceCulture);
            }
        }
        
        public static string EditBookmarkView_TextBoxMediaLengthText {
            get {
                return ResourceManager.GetString("EditBookmarkView_TextBoxMediaLengthText", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmAppExit {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmAppExit", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmAppExitCancel {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmAppExitCancel", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmAppExitDiscard {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmAppExitDiscard", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmAppExitInstructionText {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmAppExitInstructionText", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmAppExitSave {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmAppExitSave", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmAppExitText {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmAppExitText", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmFileEdit {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmFileEdit", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmFileEditCancel {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmFileEditCancel", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmFileEditDiscard {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmFileEditDiscard", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmFileEditInstructionText {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmFileEditInstructionText", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmFileEditSave {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmFileEditSave", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmFileEditText {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmFileEditText", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmSlideEditCancel {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmSlideEditCancel", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmSlideEditCaption {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmSlideEditCaption", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmSlideEditDiscard {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmSlideEditDiscard", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmSlideEditInstructionText {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmSlideEditInstructionText", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmSlideEditSave {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmSlideEditSave", resourceCulture);
            }
        }
        
        public static string EditMessageBoxService_ConfirmSlideEditText {
            get {
                return ResourceManager.GetString("EditMessageBoxService_ConfirmSlideEditText", resourceCulture);
            }
        }
        
        public static string EditSettingView_CheckBoxAutoTagSelectionContent {
            get {
                return ResourceManager.GetString("EditSettingView_CheckBoxAutoTagSelectionContent", resourceCulture);
            }
        }
        
        public static string EditSettingView_LabelAutoTagSelectionContent {
            get {
                return ResourceManager.GetString("EditSettingView_LabelAutoTagSelectionContent", resourceCulture);
            }
        }
        
        public static string EditSettingView_LabelFontColorContent {
            get {
                return ResourceManager.GetString("EditSettingView_LabelFontColorContent", resourceCulture);
            }
        }
        
        public static string EditSettingView_LabelFontContent {
            get {
                return ResourceManager.GetString("EditSettingView_LabelFontContent", resourceCulture);
            }
        }
        
        public static string EditSettingView_LabelReadingPositionColorContent {
            get {
                return ResourceManager.GetString("EditSettingView_LabelReadingPositionColorContent", resourceCulture);
            }
        }
        
        public static string EditSettingView_LabelTagColorContent {
            get {
                return ResourceManager.GetString("EditSettingView_LabelTagColorContent", resourceCulture);
            }
        }
        
        public static string EditSettingView_ResetContent {
            get {
                return ResourceManager.GetString("EditSettingView_ResetContent", resourceCulture);
            }
        }
        
        public static string EditSettingView_SaveContent {
            get {
                return ResourceManager.GetString("EditSettingView_SaveContent", resourceCulture);
            }
        }
        
        public static string EditTagInputView_ButtonInputTagContent {
            get {
                return ResourceManager.GetString("EditTagInputView_ButtonInputTagContent", resourceCulture);
            }
        }
        
        public static string EditTagInputView_ButtonInputTagToolTip {
            get {
                return ResourceManager.GetString("EditTagInputView_ButtonInputTagToolTip", resourceCulture);
            }
        }
        
        public static string EditTagInputView_ComboboxTagAutomationPropertiesName {
            get {
                return ResourceManager.GetString("EditTagInputView_ComboboxTagAutomationPropertiesName", resourceCulture);
            }
        }
        
        public static string EditTagInputView_ComboBoxTagValueAutomationPropertiesName {
            get {
                return ResourceManager.GetString("EditTagInputView_ComboBoxTagValueAutomationPropertiesName", resourceCulture);
            }
        }
        
        public static string EditTagInputView_LabelTagContent {
            get {
                return ResourceManager.GetString("EditTagInputView_LabelTagContent", resourceCulture);
            }
        }
        
        public static string EditTagInputView_LabelTagValueContent {
            get {
                return ResourceManager.GetString("EditTagInputView_LabelTagValueContent", resourceCulture);
            }
        }
        
        public static string EditTagInputView_TextBoxTagDescriptionAutomationPropertiesName {
            get {
                return ResourceManager.GetString("EditTagInputView_TextBoxTagDescriptionAutomationPropertiesName", resourceCulture);
            }
        }
        
        public static string EditView_ButtonPlay {
            get {
                return ResourceManager.GetString("EditView_ButtonPlay", resourceCulture);
            }
        }
        
        public static string EditView_ButtonSave {
            get {
                return ResourceManager.GetString("EditView_ButtonSave", resourceCulture);
            }
        }
        
        public static string EditView_ButtonStop {
            get {
                return ResourceManager.GetString("EditView_ButtonStop", resourceCulture);
            }
        }
        
        public static string EditView_TabHeaderAnimationList {
            get {
                return ResourceManager.GetString("EditView_TabHeaderAnimationList", resourceCulture);
            }
        }
        
        public static string EditView_TabHeaderEditorSettings {
            get {
                return ResourceManager.GetString("EditView_TabHeaderEditorSettings", resourceCulture);
            }
        }
        
        public static string EditView_TabHeaderInputTag {
            get {
                return ResourceManager.GetString("EditView_TabHeaderInputTag", resourceCulture);
            }
        }
        
        public static string EditView_TabHeaderMediaList {
            get {
                return ResourceManager.GetString("EditView_TabHeaderMediaList", resourceCulture);
            }
        }
        
        public static string EditView_TabHeaderTranslation {
            get {
                return ResourceManager.GetString("EditView_TabHeaderTranslation", resourceCulture);
            }
        }
        
        public static string EditView_TextEditContextMenuCopy {
            get {
                return ResourceManager.GetString("EditView_TextEditContextMenuCopy", resourceCulture);
            }
        }
        
        public static string EditView_TextEditContextMenuCut {
            get {
                return ResourceManager.GetString("EditView_TextEditContextMenuCut", resourceCulture);
            }
        }
        
        public static string EditView_TextEditContextMenuInputTag {
            get {
                return ResourceManager.GetString("EditView_TextEditContextMenuInputTag", resourceCulture);
            }
        }
        
        public static string EditView_TextEditContextMenuInputTagNullValue {
            get {
                return ResourceManager.GetString("EditView_TextEditContextMenuInputTagNullValue", resourceCulture);
            }
        }
        
        public static string EditView_TextEditContextMenuPaste {
            get {
                return ResourceManager.GetString("EditView_TextEditContextMenuPaste", resourceCulture);
            }
        }
        
        public static string EditView_TextEditContextMenuPlayFrom {
            get {
                return ResourceManager.GetString("EditView_TextEditContextMenuPlayFrom", resourceCulture);
            }
        }
        
        public static string EditView_TextEditContextMenuPlayRange {
            get {
                return ResourceManager.GetString("EditView_TextEditContextMenuPlayRange", resourceCulture);
            }
        }
        
        public static string EditView_TextEditContextMenuRedo {
            get {
                return ResourceManager.GetString("EditView_TextEditContextMenuRedo", resourceCulture);
            }
        }
        
        public static string EditView_TextEditContextMenuRegisterDictionary {
            get {
                return ResourceManager.GetString("EditView_TextEditContextMenuRegisterDictionary", resourceCulture);
            }
        }
        
        public static string EditView_TextEditContextMenuUndo {
            get {
                return ResourceManager.GetString("EditView_TextEditContextMenuUndo", resourceCulture);
            }
        }
        
        public static string EmbedSlideShowSettingsView_ButtonResetContent {
            get {
                return ResourceManager.GetString("EmbedSlideShowSettingsView_ButtonResetContent", resourceCulture);
            }
        }
        
        public static string EmbedSlideShowSettingsView_ButtonSaveContent {
            get {
                return ResourceManager.GetString("EmbedSlideShowSettingsView_ButtonSaveContent", resourceCulture);
            }
        }
        
        public static string EmbedSlideShowSettingsView_TextBlockDescriptionText {
            get {
                return ResourceManager.GetString("EmbedSlideShowSettingsView_TextBlockDescriptionText", resourceCulture);
            }
        }
        
        public static string EncoderSettingView_ButtonResetContent {
            get {
                return ResourceManager.GetString("EncoderSettingView_ButtonResetContent", resourceCulture);
            }
        }
        
        public static string EncoderSettingView_ButtonSaveContent {
            get {
                return ResourceManager.GetString("EncoderSettingView_ButtonSaveContent", resourceCulture);
            }
        }
        
        public static string EncoderSettingView_LabelAacBitRateContent {
            get {
                return ResourceManager.GetString("EncoderSettingView_LabelAacBitRateContent", resourceCulture);
            }
        }
        
        public static string EncoderSettingView_LabelAacContent {
            get {
                return ResourceManager.GetString("EncoderSettingView_LabelAacContent", resourceCulture);
            }
        }
        
        public static string EncoderSettingView_LabelFormatContent {
            get {
                return ResourceManager.GetString("EncoderSettingView_LabelFormatContent", resourceCulture);
            }
        }
        
        public static string EncoderSettingView_LabelMp3BitRateContent {
            get {
                return ResourceManager.GetString("EncoderSettingView_LabelMp3BitRateContent", resourceCulture);
            }
        }
        
        public static string EncoderSettingView_LabelMp3Content {
            get {
                return ResourceManager.GetString("EncoderSettingView_LabelMp3Content", resourceCulture);
            }
        }
        
        public static string EncoderSettingView_LabelWaveBitDepthContent {
            get {
                return ResourceManager.GetString("EncoderSettingView_LabelWaveBitDepthContent", resourceCulture);
            }
        }
        
        public static string EncoderSettingView_LabelWaveChannelsContent {
            get {
                return ResourceManager.GetString("EncoderSettingView_LabelWaveChannelsContent", resourceCulture);
            }
        }
        
        public static string EncoderSettingView_LabelWaveContent {
            get {
                return ResourceManager.GetString("EncoderSettingView_LabelWaveContent", resourceCulture);
            }
        }
        
        public static string EncoderSettingView_LabelWaveSampleRateContent {
            get {
                return ResourceManager.GetString("EncoderSettingView_LabelWaveSampleRateContent", resourceCulture);
            }
        }
        
        public static string EncoderSettingView_LabelWmaBitRateContent {
            get {
                return ResourceManager.GetString("EncoderSettingView_LabelWmaBitRateContent", resourceCulture);
            }
        }
        
        public static string EncoderSettingView_LabelWmaContent {
            get {
                return ResourceManager.GetString("EncoderSettingView_LabelWmaContent", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_ConvertCancel {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_ConvertCancel", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_ConvertCaption {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_ConvertCaption", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_ConvertInstructionText {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_ConvertInstructionText", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_ConvertOk {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_ConvertOk", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_ConvertText {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_ConvertText", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_DecryptFailedCaption {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_DecryptFailedCaption", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_DecryptFailedInstructionText {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_DecryptFailedInstructionText", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_DecryptFailedText {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_DecryptFailedText", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_EncryptCancel {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_EncryptCancel", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_EncryptCaption {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_EncryptCaption", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_EncryptInstructionText {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_EncryptInstructionText", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_EncryptOk {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_EncryptOk", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_EncryptText {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_EncryptText", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_ReadonlyCancel {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_ReadonlyCancel", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_ReadonlyCaption {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_ReadonlyCaption", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_ReadonlyInstructionText {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_ReadonlyInstructionText", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_ReadonlyOk {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_ReadonlyOk", resourceCulture);
            }
        }
        
        public static string FileOpenMessageBoxService_ReadonlyText {
            get {
                return ResourceManager.GetString("FileOpenMessageBoxService_ReadonlyText", resourceCulture);
            }
        }
        
        public static string FileOpenPassDialogView_CancelContent {
            get {
                return ResourceManager.GetString("FileOpenPassDialogView_CancelContent", resourceCulture);
            }
        }
        
        public static string FileOpenPassDialogView_OpenContent {
            get {
                return ResourceManager.GetString("FileOpenPassDialogView_OpenContent", resourceCulture);
            }
        }
        
        public static string FileOpenPassDialogView_PasswordBoxHint {
            get {
                return ResourceManager.GetString("FileOpenPassDialogView_PasswordBoxHint", resourceCulture);
            }
        }
        
        public static string FileOpenPassDialogView_WindowTitle {
            get {
                return ResourceManager.GetString("FileOpenPassDialogView_WindowTitle", resourceCulture);
            }
        }
        
        public static string FilePropertyView_BgmFileLabelContent {
            get {
                return ResourceManager.GetString("FilePropertyView_BgmFileLabelContent", resourceCulture);
            }
        }
        
        public static string FilePropertyView_BgmVolumeLabelContent {
            get {
                return ResourceManager.GetString("FilePropertyView_BgmVolumeLabelContent", resourceCulture);
            }
        }
        
        public static string FilePropertyView_ClearBgmContent {
            get {
                return ResourceManager.GetString("FilePropertyView_ClearBgmContent", resourceCulture);
            }
        }
        
        public static string FilePropertyView_DurationDescription {
            get {
                return ResourceManager.GetString("FilePropertyView_DurationDescription", resourceCulture);
            }
        }
        
        public static string FilePropertyView_FileNameLabelContent {
            get {
                return ResourceManager.GetString("FilePropertyView_FileNameLabelContent", resourceCulture);
            }
        }
        
        public static string FilePropertyView_LanguageDescriptionText {
            get {
                return ResourceManager.GetString("FilePropertyView_LanguageDescriptionText", resourceCulture);
            }
        }
        
        public static string FilePropertyView_LanguageLabelContent {
            get {
                return ResourceManager.GetString("FilePropertyView_LanguageLabelContent", resourceCulture);
            }
        }
        
        public static string FilePropertyView_OpenFilePositionContent {
            get {
                return ResourceManager.GetString("FilePropertyView_OpenFilePositionContent", resourceCulture);
            }
        }
        
        public static string FilePropertyView_PlayBgmContent {
            get {
                return ResourceManager.GetString("FilePropertyView_PlayBgmContent", resourceCulture);
            }
        }
        
        public static string FilePropertyView_PlayBgmLabelContent {
            get {
                return ResourceManager.GetString("FilePropertyView_PlayBgmLabelContent", resourceCulture);
            }
        }
        
        public static string FilePropertyView_PlayOnContinueContent {
            get {
                return ResourceManager.GetString("FilePropertyView_PlayOnContinueContent", resourceCulture);
            }
        }
        
        public static string FilePropertyView_PlayOnContinueDescriptionText {
            get {
                return ResourceManager.GetString("FilePropertyView_PlayOnContinueDescriptionText", resourceCulture);
            }
        }
        
        public static string FilePropertyView_PlayOnContinueLabelContent {
            get {
                return ResourceManager.GetString("FilePropertyView_PlayOnContinueLabelContent", resourceCulture);
            }
        }
        
        public static string FilePropertyView_ResetContent {
            get {
                return ResourceManager.GetString("FilePropertyView_ResetContent", resourceCulture);
            }
        }
        
        public static string FilePropertyView_SelectBgmContent {
            get {
                return ResourceManager.GetString("FilePropertyView_SelectBgmContent", resourceCulture);
            }
        }
        
        public static string FilePropertyView_StopBgmContent {
            get {
                return ResourceManager.GetString("FilePropertyView_StopBgmContent", resourceCulture);
            }
        }
        
        public static string FilePropertyView_WaitLabelContent {
            get {
                return ResourceManager.GetString("FilePropertyView_WaitLabelContent", resourceCulture);
            }
        }
        
        public static string FilePropertyView_WindowTitle {
            get {
                return ResourceManager.GetString("FilePropertyView_WindowTitle", resourceCulture);
            }
        }
        
        public static string FileView_ButtonDeleteContent {
            get {
                return ResourceManager.GetString("FileView_ButtonDeleteContent", resourceCulture);
            }
        }
        
        public static string FileView_ButtonDeleteToolTip {
            get {
                return ResourceManager.GetString("FileView_ButtonDeleteToolTip", resourceCulture);
            }
        }
        
        public static string FileView_ButtonLoopToolTipContentOff {
            get {
                return ResourceManager.GetString("FileView_ButtonLoopToolTipContentOff", resourceCulture);
            }
        }
        
        public static string FileView_ButtonLoopToolTipContentOn {
            get {
                return ResourceManager.GetString("FileView_ButtonLoopToolTipContentOn", resourceCulture);
            }
        }
        
        public static string FileView_ButtonStartAllContent {
            get {
                return ResourceManager.GetString("FileView_ButtonStartAllContent", resourceCulture);
            }
        }
        
        public static string FileView_ButtonStartAllToolTip {
            get {
                return ResourceManager.GetString("FileView_ButtonStartAllToolTip", resourceCulture);
            }
        }
        
        public static string FileView_ButtonStartCurrentContent {
            get {
                return ResourceManager.GetString("FileView_ButtonStartCurrentContent", resourceCulture);
            }
        }
        
        public static string FileView_ButtonStartCurrentToolTip {
            get {
                return ResourceManager.GetString("FileView_ButtonStartCurrentToolTip", resourceCulture);
            }
        }
        
        public static string FileView_ButtonStartFirstContent {
            get {
                return ResourceManager.GetString("FileView_ButtonStartFirstContent", resourceCulture);
            }
        }
        
        public static string FileView_ButtonStartFirstToolTip {
            get {
                return ResourceManager.GetString("FileView_ButtonStartFirstToolTip", resourceCulture);
            }
        }
        
        public static string FileView_ButtonStartManualContent {
            get {
                return ResourceManager.GetString("FileView_ButtonStartManualContent", resourceCulture);
            }
        }
        
        public static string FileView_ButtonStartManualToolTip {
            get {
                return ResourceManager.GetString("FileView_ButtonStartManualToolTip", resourceCulture);
            }
        }
        
        public static string FileView_ButtonStartSingleContent {
            get {
                return ResourceManager.GetString("FileView_ButtonStartSingleContent", resourceCulture);
            }
        }
        
        public static string FileView_ButtonStartSingleToolTip {
            get {
                return ResourceManager.GetString("FileView_ButtonStartSingleToolTip", resourceCulture);
            }
        }
        
        public static string FileView_ButtonToggleBottomToolTip {
            get {
                return ResourceManager.GetString("FileView_ButtonToggleBottomToolTip", resourceCulture);
            }
        }
        
        public static string FileView_ButtonToggleBottomToolTipContentOff {
            get {
                return ResourceManager.GetString("FileView_ButtonToggleBottomToolTipContentOff", resourceCulture);
            }
        }
        
        public static string FileView_ButtonToggleBottomToolTipContentOn {
            get {
                return ResourceManager.GetString("FileView_ButtonToggleBottomToolTipContentOn", resourceCulture);
            }
        }
        
        public static string FileView_ButtonToggleLoopToolTip {
            get {
                return ResourceManager.GetString("FileView_ButtonToggleLoopToolTip", resourceCulture);
            }
        }
        
        public static string FileView_DataGridCheckBoxColumnEnableHeader {
            get {
                return ResourceManager.GetString("FileView_DataGridCheckBoxColumnEnableHeader", resourceCulture);
            }
        }
        
        public static string FileView_DataGridTextColumnBgmHeader {
            get {
                return ResourceManager.GetString("FileView_DataGridTextColumnBgmHeader", resourceCulture);
            }
        }
        
        public static string FileView_DataGridTextColumnBgmVolumeHeader {
            get {
                return ResourceManager.GetString("FileView_DataGridTextColumnBgmVolumeHeader", resourceCulture);
            }
        }
        
        public static string FileView_DataGridTextColumnDurationHeader {
            get {
                return ResourceManager.GetString("FileView_DataGridTextColumnDurationHeader", resourceCulture);
            }
        }
        
        public static string FileView_DataGridTextColumnFileNameHeader {
            get {
                return ResourceManager.GetString("FileView_DataGridTextColumnFileNameHeader", resourceCulture);
            }
        }
        
        public static string FileView_DataGridTextColumnLanguageHeader {
            get {
                return ResourceManager.GetString("FileView_DataGridTextColumnLanguageHeader", resourceCulture);
            }
        }
        
        public static string GeneralTaskDialogService_DetailsCollapsedLabel {
            get {
                return ResourceManager.GetString("GeneralTaskDialogService_DetailsCollapsedLabel", resourceCulture);
            }
        }
        
        public static string GeneralTaskDialogService_DetailsExpandedLabel {
            get {
                return ResourceManager.GetString("GeneralTaskDialogService_DetailsExpandedLabel", resourceCulture);
            }
        }
        
        public static string HitachiDictionaryManagerView_AddContent {
            get {
                return ResourceManager.GetString("HitachiDictionaryManagerView_AddContent", resourceCulture);
            }
        }
        
        public static string HitachiDictionaryManagerView_DeleteContent {
            get {
                return ResourceManager.GetString("HitachiDictionaryManagerView_DeleteContent", resourceCulture);
            }
        }
        
        public static string HitachiDictionaryManagerView_EditContent {
            get {
                return ResourceManager.GetString("HitachiDictionaryManagerView_EditContent", resourceCulture);
            }
        }
        
        public static string HitachiDictionaryManagerView_ExportContent {
            get {
                return ResourceManager.GetString("HitachiDictionaryManagerView_ExportContent", resourceCulture);
            }
        }
        
        public static string HitachiDictionaryManagerView_HinshiColumnHeader {
            get {
                return ResourceManager.GetString("HitachiDictionaryManagerView_HinshiColumnHeader", resourceCulture);
            }
        }
        
        public static string HitachiDictionaryManagerView_ImportContent {
            get {
                return ResourceManager.GetString("HitachiDictionaryManagerView_ImportContent", resourceCulture);
            }
        }
        
        public static string HitachiDictionaryManagerView_ReadColumnHeader {
            get {
                return ResourceManager.GetString("HitachiDictionaryManagerView_ReadColumnHeader", resourceCulture);
            }
        }
        
        public static string HitachiDictionaryManagerView_WordColumnHeader {
            get {
                return ResourceManager.GetString("HitachiDictionaryManagerView_WordColumnHeader", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_AccentSettingLabelContent {
            get {
                return ResourceManager.GetString("HitachiEntryView_AccentSettingLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_ButtonCancelContent {
            get {
                return ResourceManager.GetString("HitachiEntryView_ButtonCancelContent", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_ButtonOkContent {
            get {
                return ResourceManager.GetString("HitachiEntryView_ButtonOkContent", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_DeleteSeparationHeader {
            get {
                return ResourceManager.GetString("HitachiEntryView_DeleteSeparationHeader", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_DoushiReadingError {
            get {
                return ResourceManager.GetString("HitachiEntryView_DoushiReadingError", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_DoushiWordError {
            get {
                return ResourceManager.GetString("HitachiEntryView_DoushiWordError", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_HinshiLabelContent {
            get {
                return ResourceManager.GetString("HitachiEntryView_HinshiLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_KeiyoushiReadingError {
            get {
                return ResourceManager.GetString("HitachiEntryView_KeiyoushiReadingError", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_KeiyoushiWordWrror {
            get {
                return ResourceManager.GetString("HitachiEntryView_KeiyoushiWordWrror", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_LanguageLabelContent {
            get {
                return ResourceManager.GetString("HitachiEntryView_LanguageLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_MustLessThan15 {
            get {
                return ResourceManager.GetString("HitachiEntryView_MustLessThan15", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_MustLessThan16 {
            get {
                return ResourceManager.GetString("HitachiEntryView_MustLessThan16", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_MustOneAccent {
            get {
                return ResourceManager.GetString("HitachiEntryView_MustOneAccent", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_MustSetPhraseHinshi {
            get {
                return ResourceManager.GetString("HitachiEntryView_MustSetPhraseHinshi", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_NoReading {
            get {
                return ResourceManager.GetString("HitachiEntryView_NoReading", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_NoSepalatorError {
            get {
                return ResourceManager.GetString("HitachiEntryView_NoSepalatorError", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_NoWord {
            get {
                return ResourceManager.GetString("HitachiEntryView_NoWord", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_PhraseAfterHeader {
            get {
                return ResourceManager.GetString("HitachiEntryView_PhraseAfterHeader", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_PhraseBeforeHeader {
            get {
                return ResourceManager.GetString("HitachiEntryView_PhraseBeforeHeader", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_ReadingLabelContent {
            get {
                return ResourceManager.GetString("HitachiEntryView_ReadingLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_ResetContent {
            get {
                return ResourceManager.GetString("HitachiEntryView_ResetContent", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_TestPlayContent {
            get {
                return ResourceManager.GetString("HitachiEntryView_TestPlayContent", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_ToPhraseHeader {
            get {
                return ResourceManager.GetString("HitachiEntryView_ToPhraseHeader", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_ToWordHeader {
            get {
                return ResourceManager.GetString("HitachiEntryView_ToWordHeader", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_WindowTitle {
            get {
                return ResourceManager.GetString("HitachiEntryView_WindowTitle", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_WordAfterHeader {
            get {
                return ResourceManager.GetString("HitachiEntryView_WordAfterHeader", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_WordBeforeHeader {
            get {
                return ResourceManager.GetString("HitachiEntryView_WordBeforeHeader", resourceCulture);
            }
        }
        
        public static string HitachiEntryView_WordLabelContent {
            get {
                return ResourceManager.GetString("HitachiEntryView_WordLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiSignView_ButtonCloseContent {
            get {
                return ResourceManager.GetString("HitachiSignView_ButtonCloseContent", resourceCulture);
            }
        }
        
        public static string HitachiSignView_ButtonResetContent {
            get {
                return ResourceManager.GetString("HitachiSignView_ButtonResetContent", resourceCulture);
            }
        }
        
        public static string HitachiSignView_ButtonSaveContent {
            get {
                return ResourceManager.GetString("HitachiSignView_ButtonSaveContent", resourceCulture);
            }
        }
        
        public static string HitachiSignView_MoveToNotReadContent {
            get {
                return ResourceManager.GetString("HitachiSignView_MoveToNotReadContent", resourceCulture);
            }
        }
        
        public static string HitachiSignView_MoveToNotReadToolTip {
            get {
                return ResourceManager.GetString("HitachiSignView_MoveToNotReadToolTip", resourceCulture);
            }
        }
        
        public static string HitachiSignView_MoveToReadContent {
            get {
                return ResourceManager.GetString("HitachiSignView_MoveToReadContent", resourceCulture);
            }
        }
        
        public static string HitachiSignView_MoveToReadToolTip {
            get {
                return ResourceManager.GetString("HitachiSignView_MoveToReadToolTip", resourceCulture);
            }
        }
        
        public static string HitachiSignView_NotReadGroupeNameColumnHeader {
            get {
                return ResourceManager.GetString("HitachiSignView_NotReadGroupeNameColumnHeader", resourceCulture);
            }
        }
        
        public static string HitachiSignView_NotReadKindColumnHeader {
            get {
                return ResourceManager.GetString("HitachiSignView_NotReadKindColumnHeader", resourceCulture);
            }
        }
        
        public static string HitachiSignView_ReadGroupeNameColumnHeader {
            get {
                return ResourceManager.GetString("HitachiSignView_ReadGroupeNameColumnHeader", resourceCulture);
            }
        }
        
        public static string HitachiSignView_ReadKindColumnHeader {
            get {
                return ResourceManager.GetString("HitachiSignView_ReadKindColumnHeader", resourceCulture);
            }
        }
        
        public static string HitachiSignView_SignNotReadContent {
            get {
                return ResourceManager.GetString("HitachiSignView_SignNotReadContent", resourceCulture);
            }
        }
        
        public static string HitachiSignView_SignReadContent {
            get {
                return ResourceManager.GetString("HitachiSignView_SignReadContent", resourceCulture);
            }
        }
        
        public static string HitachiSignView_WindowTitle {
            get {
                return ResourceManager.GetString("HitachiSignView_WindowTitle", resourceCulture);
            }
        }
        
        public static string HitachiSymDictionaryManagerView_AddContent {
            get {
                return ResourceManager.GetString("HitachiSymDictionaryManagerView_AddContent", resourceCulture);
            }
        }
        
        public static string HitachiSymDictionaryManagerView_DeleteContent {
            get {
                return ResourceManager.GetString("HitachiSymDictionaryManagerView_DeleteContent", resourceCulture);
            }
        }
        
        public static string HitachiSymDictionaryManagerView_EditContent {
            get {
                return ResourceManager.GetString("HitachiSymDictionaryManagerView_EditContent", resourceCulture);
            }
        }
        
        public static string HitachiSymDictionaryManagerView_ExportContent {
            get {
                return ResourceManager.GetString("HitachiSymDictionaryManagerView_ExportContent", resourceCulture);
            }
        }
        
        public static string HitachiSymDictionaryManagerView_ImportContent {
            get {
                return ResourceManager.GetString("HitachiSymDictionaryManagerView_ImportContent", resourceCulture);
            }
        }
        
        public static string HitachiSymDictionaryManagerView_SymColumnHeader {
            get {
                return ResourceManager.GetString("HitachiSymDictionaryManagerView_SymColumnHeader", resourceCulture);
            }
        }
        
        public static string HitachiSymDictionaryManagerView_WordColumnHeader {
            get {
                return ResourceManager.GetString("HitachiSymDictionaryManagerView_WordColumnHeader", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_ButtonInitialize {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_ButtonInitialize", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_CancelButtonContent {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_CancelButtonContent", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_ExpanderHeader {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_ExpanderHeader", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_InputWindowTitle {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_InputWindowTitle", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_LineSettingHeader {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_LineSettingHeader", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_LinesLabelContent {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_LinesLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_OkButtonContent {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_OkButtonContent", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_PhrasePropertyHeader {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_PhrasePropertyHeader", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_PhraseSettingText {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_PhraseSettingText", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_PhrasesLabelContent {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_PhrasesLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_PitchLabelContent {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_PitchLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_ResetWordAccentContent {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_ResetWordAccentContent", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_ShowSymInputContent {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_ShowSymInputContent", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_SpeedLabelContent {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_SpeedLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_SymbolDescription {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_SymbolDescription", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_SymLabelContent {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_SymLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_TestPlayButtonContent {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_TestPlayButtonContent", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_TestPlayPhraseContent {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_TestPlayPhraseContent", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_TestPlayWordContent {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_TestPlayWordContent", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_UnitListHeader {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_UnitListHeader", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_WaitLabelContent {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_WaitLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_WindowTitle {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_WindowTitle", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_WordAccentSettingHeader {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_WordAccentSettingHeader", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_WordHint {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_WordHint", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_WordLabelContent {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_WordLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_WordSettingText {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_WordSettingText", resourceCulture);
            }
        }
        
        public static string HitachiSymEntryView_WordsLabelContent {
            get {
                return ResourceManager.GetString("HitachiSymEntryView_WordsLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_ButtonResetContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_ButtonResetContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_ButtonSaveContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_ButtonSaveContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_ButtonShowHitachiDictionaryContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_ButtonShowHitachiDictionaryContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_ButtonShowHitachiSignContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_ButtonShowHitachiSignContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_ButtonStopContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_ButtonStopContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_ButtonTestPlayContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_ButtonTestPlayContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_HitachiFastLabelContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_HitachiFastLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_HitachiFastMaxLabelContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_HitachiFastMaxLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_HitachiFastMinLabelContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_HitachiFastMinLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_HitachiPitchLabelContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_HitachiPitchLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_HitachiPitchMaxLabelContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_HitachiPitchMaxLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_HitachiPitchMinLabelContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_HitachiPitchMinLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_HitachiSpeedMaxLabelContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_HitachiSpeedMaxLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_HitachiSpeedMinLabelContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_HitachiSpeedMinLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_HitachiVolumeLabelContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_HitachiVolumeLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_HitachiVolumeMinLabelContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_HitachiVolumeMinLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_LabelHitachiSpeedContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_LabelHitachiSpeedContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_LabelHitachiVoiceContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_LabelHitachiVoiceContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_TestPlayOnChangeLabelContent {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_TestPlayOnChangeLabelContent", resourceCulture);
            }
        }
        
        public static string HitachiVoiceSettingView_TextBoxDescriptionText {
            get {
                return ResourceManager.GetString("HitachiVoiceSettingView_TextBoxDescriptionText", resourceCulture);
            }
        }
        
        public static string ImportView_ActionLabelContent {
            get {
                return ResourceManager.GetString("ImportView_ActionLabelContent", resourceCulture);
            }
        }
        
        public static string ImportView_ButtonCancelContent {
            get {
                return ResourceManager.GetString("ImportView_ButtonCancelContent", resourceCulture);
            }
        }
        
        public static string ImportView_ButtonContinueContent {
            get {
                return ResourceManager.GetString("ImportView_ButtonContinueContent", resourceCulture);
            }
        }
        
        public static string ImportView_ImportingReadLabelContent {
            get {
                return ResourceManager.GetString("ImportView_ImportingReadLabelContent", resourceCulture);
            }
        }
        
        public static string ImportView_RegisteredReadLabelContent {
            get {
                return ResourceManager.GetString("ImportView_RegisteredReadLabelContent", resourceCulture);
            }
        }
        
        public static string ImportView_WindowTitle {
            get {
                return ResourceManager.GetString("ImportView_WindowTitle", resourceCulture);
            }
        }
        
        public static string ImportView_WordLabelContent {
            get {
                return ResourceManager.GetString("ImportView_WordLabelContent", resourceCulture);
            }
        }
        
        public static string MainView_AppendixToolsHeader {
            get {
                return ResourceManager.GetString("MainView_AppendixToolsHeader", resourceCulture);
            }
        }
        
        public static string MainView_AudioSettingsHeader {
            get {
                return ResourceManager.GetString("MainView_AudioSettingsHeader", resourceCulture);
            }
        }
        
        public static string MainView_CaptionSettingsHeader {
            get {
                return ResourceManager.GetString("MainView_CaptionSettingsHeader", resourceCulture);
            }
        }
        
        public static string MainView_EditHeader {
            get {
                return ResourceManager.GetString("MainView_EditHeader", resourceCulture);
            }
        }
        
        public static string MainView_FileSettingsHeader {
            get {
                return ResourceManager.GetString("MainView_FileSettingsHeader", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemClear {
            get {
                return ResourceManager.GetString("MainView_MenuItemClear", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemControl {
            get {
                return ResourceManager.GetString("MainView_MenuItemControl", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemDelete {
            get {
                return ResourceManager.GetString("MainView_MenuItemDelete", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemExit {
            get {
                return ResourceManager.GetString("MainView_MenuItemExit", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemFile {
            get {
                return ResourceManager.GetString("MainView_MenuItemFile", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemFolders {
            get {
                return ResourceManager.GetString("MainView_MenuItemFolders", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemHelp {
            get {
                return ResourceManager.GetString("MainView_MenuItemHelp", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemLog {
            get {
                return ResourceManager.GetString("MainView_MenuItemLog", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemOpenExeFolder {
            get {
                return ResourceManager.GetString("MainView_MenuItemOpenExeFolder", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemOpenExplorer {
            get {
                return ResourceManager.GetString("MainView_MenuItemOpenExplorer", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemOpenFile {
            get {
                return ResourceManager.GetString("MainView_MenuItemOpenFile", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemOpenFolder {
            get {
                return ResourceManager.GetString("MainView_MenuItemOpenFolder", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemOpenLocalFolder {
            get {
                return ResourceManager.GetString("MainView_MenuItemOpenLocalFolder", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemOpenPowerPoint {
            get {
                return ResourceManager.GetString("MainView_MenuItemOpenPowerPoint", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemOpenRoamingFolder {
            get {
                return ResourceManager.GetString("MainView_MenuItemOpenRoamingFolder", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemOpenTempFolder {
            get {
                return ResourceManager.GetString("MainView_MenuItemOpenTempFolder", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemReadPlaylist {
            get {
                return ResourceManager.GetString("MainView_MenuItemReadPlaylist", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemReload {
            get {
                return ResourceManager.GetString("MainView_MenuItemReload", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemSaveAudio {
            get {
                return ResourceManager.GetString("MainView_MenuItemSaveAudio", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemSaveAudioFile {
            get {
                return ResourceManager.GetString("MainView_MenuItemSaveAudioFile", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemSaveAudioPerSlide {
            get {
                return ResourceManager.GetString("MainView_MenuItemSaveAudioPerSlide", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemSaveAudioRange {
            get {
                return ResourceManager.GetString("MainView_MenuItemSaveAudioRange", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemSavePlaylist {
            get {
                return ResourceManager.GetString("MainView_MenuItemSavePlaylist", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemSavePpsx {
            get {
                return ResourceManager.GetString("MainView_MenuItemSavePpsx", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemSavePpsxWithPass {
            get {
                return ResourceManager.GetString("MainView_MenuItemSavePpsxWithPass", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemSavePpsxWoPass {
            get {
                return ResourceManager.GetString("MainView_MenuItemSavePpsxWoPass", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemSaveVideo {
            get {
                return ResourceManager.GetString("MainView_MenuItemSaveVideo", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemSaveVideoPerSlide {
            get {
                return ResourceManager.GetString("MainView_MenuItemSaveVideoPerSlide", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemSaveVideoRange {
            get {
                return ResourceManager.GetString("MainView_MenuItemSaveVideoRange", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemShowAzureKey {
            get {
                return ResourceManager.GetString("MainView_MenuItemShowAzureKey", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemShowHelp {
            get {
                return ResourceManager.GetString("MainView_MenuItemShowHelp", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemShowProperty {
            get {
                return ResourceManager.GetString("MainView_MenuItemShowProperty", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemShowVersion {
            get {
                return ResourceManager.GetString("MainView_MenuItemShowVersion", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemShowWebsite {
            get {
                return ResourceManager.GetString("MainView_MenuItemShowWebsite", resourceCulture);
            }
        }
        
        public static string MainView_MenuItemStart {
            get {
                return ResourceManager.GetString("MainView_MenuItemStart", resourceCulture);
            }
        }
        
        public static string MainView_OtherSettingsHeader {
            get {
                return ResourceManager.GetString("MainView_OtherSettingsHeader", resourceCulture);
            }
        }
        
        public static string MainView_SaveSettingsHeader {
            get {
                return ResourceManager.GetString("MainView_SaveSettingsHeader", resourceCulture);
            }
        }
        
        public static string MainView_VoiceSettingsHeader {
            get {
                return ResourceManager.GetString("MainView_VoiceSettingsHeader", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_DescriptionText {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_DescriptionText", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_MsFastLabelContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_MsFastLabelContent", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_MsFastMaxLabelContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_MsFastMaxLabelContent", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_MsFastMinLabelContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_MsFastMinLabelContent", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_MsSpeedLabelContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_MsSpeedLabelContent", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_MsSpeedMaxLabelContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_MsSpeedMaxLabelContent", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_MsSpeedMinLabelContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_MsSpeedMinLabelContent", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_MsVoiceLabelContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_MsVoiceLabelContent", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_MsVolumeLabelContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_MsVolumeLabelContent", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_MsVolumeMaxLabelContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_MsVolumeMaxLabelContent", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_MsVolumeMinLabelContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_MsVolumeMinLabelContent", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_ResetContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_ResetContent", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_SaveContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_SaveContent", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_ShowMsDictionaryContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_ShowMsDictionaryContent", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_StopContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_StopContent", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_TestPlayContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_TestPlayContent", resourceCulture);
            }
        }
        
        public static string MsVoiceSettingView_TestPlayOnChangeLabelContent {
            get {
                return ResourceManager.GetString("MsVoiceSettingView_TestPlayOnChangeLabelContent", resourceCulture);
            }
        }
        
        public static string MuteDictionaryManagerMuteView_AddContent {
            get {
                return ResourceManager.GetString("MuteDictionaryManagerMuteView_AddContent", resourceCulture);
            }
        }
        
        public static string MuteDictionaryManagerMuteView_Delete {
            get {
                return ResourceManager.GetString("MuteDictionaryManagerMuteView_Delete", resourceCulture);
            }
        }
        
        public static string MuteDictionaryManagerMuteView_Edit {
            get {
                return ResourceManager.GetString("MuteDictionaryManagerMuteView_Edit", resourceCulture);
            }
        }
        
        public static string MuteDictionaryManagerMuteView_Export {
            get {
                return ResourceManager.GetString("MuteDictionaryManagerMuteView_Export", resourceCulture);
            }
        }
        
        public static string MuteDictionaryManagerMuteView_Import {
            get {
                return ResourceManager.GetString("MuteDictionaryManagerMuteView_Import", resourceCulture);
            }
        }
        
        public static string MuteDictionaryManagerMuteView_WordColumnHeader {
            get {
                return ResourceManager.GetString("MuteDictionaryManagerMuteView_WordColumnHeader", resourceCulture);
            }
        }
        
        public static string MuteEntryView_ButtonCancel {
            get {
                return ResourceManager.GetString("MuteEntryView_ButtonCancel", resourceCulture);
            }
        }
        
        public static string MuteEntryView_ButtonOk {
            get {
                return ResourceManager.GetString("MuteEntryView_ButtonOk", resourceCulture);
            }
        }
        
        public static string MuteEntryView_LabelWord {
            get {
                return ResourceManager.GetString("MuteEntryView_LabelWord", resourceCulture);
            }
        }
        
        public static string MuteEntryView_LanguageLabelContent {
            get {
                return ResourceManager.GetString("MuteEntryView_LanguageLabelContent", resourceCulture);
            }
        }
        
        public static string MuteEntryView_LanguageText {
            get {
                return ResourceManager.GetString("MuteEntryView_LanguageText", resourceCulture);
            }
        }
        
        public static string MuteEntryView_ValidateWordEmpty {
            get {
                return ResourceManager.GetString("MuteEntryView_ValidateWordEmpty", resourceCulture);
            }
        }
        
        public static string MuteEntryView_WindowTitle {
            get {
                return ResourceManager.GetString("MuteEntryView_WindowTitle", resourceCulture);
            }
        }
        
        public static string NotificationView_CallSiteHeader {
            get {
                return ResourceManager.GetString("NotificationView_CallSiteHeader", resourceCulture);
            }
        }
        
        public static string NotificationView_DateHeader {
            get {
                return ResourceManager.GetString("NotificationView_DateHeader", resourceCulture);
            }
        }
        
        public static string NotificationView_ExceptionHeader {
            get {
                return ResourceManager.GetString("NotificationView_ExceptionHeader", resourceCulture);
            }
        }
        
        public static string NotificationView_MessageHeader {
            get {
                return ResourceManager.GetString("NotificationView_MessageHeader", resourceCulture);
            }
        }
        
        public static string NotificationView_TypeHeader {
            get {
                return ResourceManager.GetString("NotificationView_TypeHeader", resourceCulture);
            }
        }
        
        public static string NotificationView_WindowTitle {
            get {
                return ResourceManager.GetString("NotificationView_WindowTitle", resourceCulture);
            }
        }
        
        public static string OfflineActivationInputView_CancelContent {
            get {
                return ResourceManager.GetString("OfflineActivationInputView_CancelContent", resourceCulture);
            }
        }
        
        public static string OfflineActivationInputView_ContinueContent {
            get {
                return ResourceManager.GetString("OfflineActivationInputView_ContinueContent", resourceCulture);
            }
        }
        
        public static string OfflineActivationInputView_DescriptionText {
            get {
                return ResourceManager.GetString("OfflineActivationInputView_DescriptionText", resourceCulture);
            }
        }
        
        public static string OfflineActivationInputView_WindowTitle {
            get {
                return ResourceManager.GetString("OfflineActivationInputView_WindowTitle", resourceCulture);
            }
        }
        
        public static string OfflineActivationRequestView_CloseContent {
            get {
                return ResourceManager.GetString("OfflineActivationRequestView_CloseContent", resourceCulture);
            }
        }
        
        public static string OfflineActivationRequestView_CopyMailToContent {
            get {
                return ResourceManager.GetString("OfflineActivationRequestView_CopyMailToContent", resourceCulture);
            }
        }
        
        public static string OfflineActivationRequestView_CopyMessageContent {
            get {
                return ResourceManager.GetString("OfflineActivationRequestView_CopyMessageContent", resourceCulture);
            }
        }
        
        public static string OfflineActivationRequestView_CopySubjectContent {
            get {
                return ResourceManager.GetString("OfflineActivationRequestView_CopySubjectContent", resourceCulture);
            }
        }
        
        public static string OfflineActivationRequestView_DescriptionText {
            get {
                return ResourceManager.GetString("OfflineActivationRequestView_DescriptionText", resourceCulture);
            }
        }
        
        public static string OfflineActivationRequestView_OpenMailerContent {
            get {
                return ResourceManager.GetString("OfflineActivationRequestView_OpenMailerContent", resourceCulture);
            }
        }
        
        public static string OfflineActivationRequestView_WindowTitle {
            get {
                return ResourceManager.GetString("OfflineActivationRequestView_WindowTitle", resourceCulture);
            }
        }
        
        public static string OnlineActivationView_CancelContent {
            get {
                return ResourceManager.GetString("OnlineActivationView_CancelContent", resourceCulture);
            }
        }
        
        public static string OnlineActivationView_DescriptionText {
            get {
                return ResourceManager.GetString("OnlineActivationView_DescriptionText", resourceCulture);
            }
        }
        
        public static string OnlineActivationView_SendContent {
            get {
                return ResourceManager.GetString("OnlineActivationView_SendContent", resourceCulture);
            }
        }
        
        public static string OnlineActivationView_WindowTitle {
            get {
                return ResourceManager.GetString("OnlineActivationView_WindowTitle", resourceCulture);
            }
        }
        
        public static string PlayerSettingView_AudioApiLabelContent {
            get {
                return ResourceManager.GetString("PlayerSettingView_AudioApiLabelContent", resourceCulture);
            }
        }
        
        public static string PlayerSettingView_DirectSoundLabelContent {
            get {
                return ResourceManager.GetString("PlayerSettingView_DirectSoundLabelContent", resourceCulture);
            }
        }
        
        public static string PlayerSettingView_ResetContent {
            get {
                return ResourceManager.GetString("PlayerSettingView_ResetContent", resourceCulture);
            }
        }
        
        public static string PlayerSettingView_SaveContent {
            get {
                return ResourceManager.GetString("PlayerSettingView_SaveContent", resourceCulture);
            }
        }
        
        public static string PlayerSettingView_WarnText {
            get {
                return ResourceManager.GetString("PlayerSettingView_WarnText", resourceCulture);
            }
        }
        
        public static string PlayerSettingView_WasapiLabelContent {
            get {
                return ResourceManager.GetString("PlayerSettingView_WasapiLabelContent", resourceCulture);
            }
        }
        
        public static string PlayerSettingView_WaveOutLabelContent {
            get {
                return ResourceManager.GetString("PlayerSettingView_WaveOutLabelContent", resourceCulture);
            }
        }
        
        public static string PpsxSaveDialogService_PasswordLabel {
            get {
                return ResourceManager.GetString("PpsxSaveDialogService_PasswordLabel", resourceCulture);
            }
        }
        
        public static string PpsxSaveDialogService_Ppsx {
            get {
                return ResourceManager.GetString("PpsxSaveDialogService_Ppsx", resourceCulture);
            }
        }
        
        public static string PpsxSaveDialogService_Title {
            get {
                return ResourceManager.GetString("PpsxSaveDialogService_Title", resourceCulture);
            }
        }
        
        public static string PpsxSaveSettingsView_ResetContent {
            get {
                return ResourceManager.GetString("PpsxSaveSettingsView_ResetContent", resourceCulture);
            }
        }
        
        public static string PpsxSaveSettingsView_SaveContent {
            get {
                return ResourceManager.GetString("PpsxSaveSettingsView_SaveContent", resourceCulture);
            }
        }
        
        public static string PptFileDialogService_SaveDefaultFileName {
            get {
                return ResourceManager.GetString("PptFileDialogService_SaveDefaultFileName", resourceCulture);
            }
        }
        
        public static string PresentationSlideShowSettingView_BgmFileLabelContent {
            get {
                return ResourceManager.GetString("PresentationSlideShowSettingView_BgmFileLabelContent", resourceCulture);
            }
        }
        
        public static string PresentationSlideShowSettingView_BgmVolumeLabelContent {
            get {
                return ResourceManager.GetString("PresentationSlideShowSettingView_BgmVolumeLabelContent", resourceCulture);
            }
        }
        
        public static string PresentationSlideShowSettingView_ClearBgmContent {
            get {
                return ResourceManager.GetString("PresentationSlideShowSettingView_ClearBgmContent", resourceCulture);
            }
        }
        
        public static string PresentationSlideShowSettingView_DescriptionText {
            get {
                return ResourceManager.GetString("PresentationSlideShowSettingView_DescriptionText", resourceCulture);
            }
        }
        
        public static string PresentationSlideShowSettingView_FileNameLabelContent {
            get {
                return ResourceManager.GetString("PresentationSlideShowSettingView_FileNameLabelContent", resourceCulture);
            }
        }
        
        public static string PresentationSlideShowSettingView_LanguageLabelContent {
            get {
                return ResourceManager.GetString("PresentationSlideShowSettingView_LanguageLabelContent", resourceCulture);
            }
        }
        
        public static string PresentationSlideShowSettingView_PlayBgmContent {
            get {
                return ResourceManager.GetString("PresentationSlideShowSettingView_PlayBgmContent", resourceCulture);
            }
        }
        
        public static string PresentationSlideShowSettingView_PlayOnContinueContent {
            get {
                return ResourceManager.GetString("PresentationSlideShowSettingView_PlayOnContinueContent", resourceCulture);
            }
        }
        
        public static string PresentationSlideShowSettingView_PlayOnContinueLabelContent {
            get {
                return ResourceManager.GetString("PresentationSlideShowSettingView_PlayOnContinueLabelContent", resourceCulture);
            }
        }
        
        public static string PresentationSlideShowSettingView_ResetContent {
            get {
                return ResourceManager.GetString("PresentationSlideShowSettingView_ResetContent", resourceCulture);
            }
        }
        
        public static string PresentationSlideShowSettingView_SelectBgmContent {
            get {
                return ResourceManager.GetString("PresentationSlideShowSettingView_SelectBgmContent", resourceCulture);
            }
        }
        
        public static string PresentationSlideShowSettingView_StopBgmContent {
            get {
                return ResourceManager.GetString("PresentationSlideShowSettingView_StopBgmContent", resourceCulture);
            }
        }
        
        public static string PresentationSlideShowSettingView_TestPlayLabelContent {
            get {
                return ResourceManager.GetString("PresentationSlideShowSettingView_TestPlayLabelContent", resourceCulture);
            }
        }
        
        public static string PresentationSlideShowSettingView_WaitLabelContent {
            get {
                return ResourceManager.GetString("PresentationSlideShowSettingView_WaitLabelContent", resourceCulture);
            }
        }
        
        public static string ProgressView_AbortContent {
            get {
                return ResourceManager.GetString("ProgressView_AbortContent", resourceCulture);
            }
        }
        
        public static string RealTimeSlideShowSettingsView_DescriptionText {
            get {
                return ResourceManager.GetString("RealTimeSlideShowSettingsView_DescriptionText", resourceCulture);
            }
        }
        
        public static string RealTimeSlideShowSettingsView_ResetContent {
            get {
                return ResourceManager.GetString("RealTimeSlideShowSettingsView_ResetContent", resourceCulture);
            }
        }
        
        public static string RealTimeSlideShowSettingsView_SaveContent {
            get {
                return ResourceManager.GetString("RealTimeSlideShowSettingsView_SaveContent", resourceCulture);
            }
        }
        
        public static string RealTimeSlideShowSettingsView_ShowControlLabelContent {
            get {
                return ResourceManager.GetString("RealTimeSlideShowSettingsView_ShowControlLabelContent", resourceCulture);
            }
        }
        
        public static string Rn3ColorPicker_AlphaLabelContent {
            get {
                return ResourceManager.GetString("Rn3ColorPicker_AlphaLabelContent", resourceCulture);
            }
        }
        
        public static string Rn3ColorPicker_BlueLabelContent {
            get {
                return ResourceManager.GetString("Rn3ColorPicker_BlueLabelContent", resourceCulture);
            }
        }
        
        public static string Rn3ColorPicker_DirectHeader {
            get {
                return ResourceManager.GetString("Rn3ColorPicker_DirectHeader", resourceCulture);
            }
        }
        
        public static string Rn3ColorPicker_GreenLabelContent {
            get {
                return ResourceManager.GetString("Rn3ColorPicker_GreenLabelContent", resourceCulture);
            }
        }
        
        public static string Rn3ColorPicker_RedLabelContent {
            get {
                return ResourceManager.GetString("Rn3ColorPicker_RedLabelContent", resourceCulture);
            }
        }
        
        public static string Rn3ColorPicker_SystemColorHeader {
            get {
                return ResourceManager.GetString("Rn3ColorPicker_SystemColorHeader", resourceCulture);
            }
        }
        
        public static string Rn3ColorPicker_UDHeader {
            get {
                return ResourceManager.GetString("Rn3ColorPicker_UDHeader", resourceCulture);
            }
        }
        
        public static string Rn3ColorPickerButton_ToggleContent {
            get {
                return ResourceManager.GetString("Rn3ColorPickerButton_ToggleContent", resourceCulture);
            }
        }
        
        public static string Rn3ColorPickerChooser_HueLabelContent {
            get {
                return ResourceManager.GetString("Rn3ColorPickerChooser_HueLabelContent", resourceCulture);
            }
        }
        
        public static string Rn3ColorPickerChooser_SaturationLabelContent {
            get {
                return ResourceManager.GetString("Rn3ColorPickerChooser_SaturationLabelContent", resourceCulture);
            }
        }
        
        public static string Rn3ColorPickerChooser_ValueLabelContent {
            get {
                return ResourceManager.GetString("Rn3ColorPickerChooser_ValueLabelContent", resourceCulture);
            }
        }
        
        public static string Rn3FontSelectionLight_FontDialogButtonContent {
            get {
                return ResourceManager.GetString("Rn3FontSelectionLight_FontDialogButtonContent", resourceCulture);
            }
        }
        
        public static string Rn3FontSelectionLight_FontFamilyLabelContent {
            get {
                return ResourceManager.GetString("Rn3FontSelectionLight_FontFamilyLabelContent", resourceCulture);
            }
        }
        
        public static string Rn3FontSelectionLight_FontSizeLabelContent {
            get {
                return ResourceManager.GetString("Rn3FontSelectionLight_FontSizeLabelContent", resourceCulture);
            }
        }
        
        public static string Rn3FontSelectionLight_FontStyleLabelContent {
            get {
                return ResourceManager.GetString("Rn3FontSelectionLight_FontStyleLabelContent", resourceCulture);
            }
        }
        
        public static string SapiDictionaryManagerView_AddContent {
            get {
                return ResourceManager.GetString("SapiDictionaryManagerView_AddContent", resourceCulture);
            }
        }
        
        public static string SapiDictionaryManagerView_DeleteContent {
            get {
                return ResourceManager.GetString("SapiDictionaryManagerView_DeleteContent", resourceCulture);
            }
        }
        
        public static string SapiDictionaryManagerView_EditContent {
            get {
                return ResourceManager.GetString("SapiDictionaryManagerView_EditContent", resourceCulture);
            }
        }
        
        public static string SapiDictionaryManagerView_ExportContent {
            get {
                return ResourceManager.GetString("SapiDictionaryManagerView_ExportContent", resourceCulture);
            }
        }
        
        public static string SapiDictionaryManagerView_ImportContent {
            get {
                return ResourceManager.GetString("SapiDictionaryManagerView_ImportContent", resourceCulture);
            }
        }
        
        public static string SapiDictionaryManagerView_ReadingColumnHeader {
            get {
                return ResourceManager.GetString("SapiDictionaryManagerView_ReadingColumnHeader", resourceCulture);
            }
        }
        
        public static string SapiDictionaryManagerView_WordColumnHeader {
            get {
                return ResourceManager.GetString("SapiDictionaryManagerView_WordColumnHeader", resourceCulture);
            }
        }
        
        public static string SapiEntryView_ButtonCancel {
            get {
                return ResourceManager.GetString("SapiEntryView_ButtonCancel", resourceCulture);
            }
        }
        
        public static string SapiEntryView_ButtonOk {
            get {
                return ResourceManager.GetString("SapiEntryView_ButtonOk", resourceCulture);
            }
        }
        
        public static string SapiEntryView_ButtonTestPlay {
            get {
                return ResourceManager.GetString("SapiEntryView_ButtonTestPlay", resourceCulture);
            }
        }
        
        public static string SapiEntryView_LabelLanguage {
            get {
                return ResourceManager.GetString("SapiEntryView_LabelLanguage", resourceCulture);
            }
        }
        
        public static string SapiEntryView_LabelReading {
            get {
                return ResourceManager.GetString("SapiEntryView_LabelReading", resourceCulture);
            }
        }
        
        public static string SapiEntryView_LabelWord {
            get {
                return ResourceManager.GetString("SapiEntryView_LabelWord", resourceCulture);
            }
        }
        
        public static string SapiEntryView_ValidateWordEmpty {
            get {
                return ResourceManager.GetString("SapiEntryView_ValidateWordEmpty", resourceCulture);
            }
        }
        
        public static string SapiEntryView_WindowTitle {
            get {
                return ResourceManager.GetString("SapiEntryView_WindowTitle", resourceCulture);
            }
        }
        
        public static string SaveSettingView_AutoChapterContent {
            get {
                return ResourceManager.GetString("SaveSettingView_AutoChapterContent", resourceCulture);
            }
        }
        
        public static string SaveSettingView_AutoChapterLebelContent {
            get {
                return ResourceManager.GetString("SaveSettingView_AutoChapterLebelContent", resourceCulture);
            }
        }
        
        public static string SaveSettingView_CaptionModeDescroption {
            get {
                return ResourceManager.GetString("SaveSettingView_CaptionModeDescroption", resourceCulture);
            }
        }
        
        public static string SaveSettingView_CaptionModeLabelContent {
            get {
                return ResourceManager.GetString("SaveSettingView_CaptionModeLabelContent", resourceCulture);
            }
        }
        
        public static string SaveSettingView_DescriptionText {
            get {
                return ResourceManager.GetString("SaveSettingView_DescriptionText", resourceCulture);
            }
        }
        
        public static string SaveSettingView_FpsDescription {
            get {
                return ResourceManager.GetString("SaveSettingView_FpsDescription", resourceCulture);
            }
        }
        
        public static string SaveSettingView_FrameRateLabelContent {
            get {
                return ResourceManager.GetString("SaveSettingView_FrameRateLabelContent", resourceCulture);
            }
        }
        
        public static string SaveSettingView_FrameRateUnitText {
            get {
                return ResourceManager.GetString("SaveSettingView_FrameRateUnitText", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PredefinedFrameRate15 {
            get {
                return ResourceManager.GetString("SaveSettingView_PredefinedFrameRate15", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PredefinedFrameRate30 {
            get {
                return ResourceManager.GetString("SaveSettingView_PredefinedFrameRate30", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PredefinedFrameRate5 {
            get {
                return ResourceManager.GetString("SaveSettingView_PredefinedFrameRate5", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PredefinedFrameRateText {
            get {
                return ResourceManager.GetString("SaveSettingView_PredefinedFrameRateText", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PredefinedVerticalResolutionText {
            get {
                return ResourceManager.GetString("SaveSettingView_PredefinedVerticalResolutionText", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution1080 {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution1080", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution1080Detail {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution1080Detail", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution1080V {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution1080V", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution1080VDetail {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution1080VDetail", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution360 {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution360", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution360Detail {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution360Detail", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution360V {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution360V", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution360VDetail {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution360VDetail", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution480 {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution480", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution480Detail {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution480Detail", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution480V {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution480V", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution480VDetail {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution480VDetail", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution720 {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution720", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution720Detail {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution720Detail", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution720V {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution720V", resourceCulture);
            }
        }
        
        public static string SaveSettingView_PresetResolution720VDetail {
            get {
                return ResourceManager.GetString("SaveSettingView_PresetResolution720VDetail", resourceCulture);
            }
        }
        
        public static string SaveSettingView_ResetContent {
            get {
                return ResourceManager.GetString("SaveSettingView_ResetContent", resourceCulture);
            }
        }
        
        public static string SaveSettingView_ResolutionDescription {
            get {
                return ResourceManager.GetString("SaveSettingView_ResolutionDescription", resourceCulture);
            }
        }
        
        public static string SaveSettingView_ResolutionVertical {
            get {
                return ResourceManager.GetString("SaveSettingView_ResolutionVertical", resourceCulture);
            }
        }
        
        public static string SaveSettingView_ResolutonHorizontal {
            get {
                return ResourceManager.GetString("SaveSettingView_ResolutonHorizontal", resourceCulture);
            }
        }
        
        public static string SaveSettingView_SaveContent {
            get {
                return ResourceManager.GetString("SaveSettingView_SaveContent", resourceCulture);
            }
        }
        
        public static string SaveSettingView_TextBlockText {
            get {
                return ResourceManager.GetString("SaveSettingView_TextBlockText", resourceCulture);
            }
        }
        
        public static string SaveSettingView_VerticalResolutionLabelContent {
            get {
                return ResourceManager.GetString("SaveSettingView_VerticalResolutionLabelContent", resourceCulture);
            }
        }
        
        public static string SaveSettingView_VerticalResolutionUnitText {
            get {
                return ResourceManager.GetString("SaveSettingView_VerticalResolutionUnitText", resourceCulture);
            }
        }
        
        public static string SlideRangeDialogView_CancelButtonContent {
            get {
                return ResourceManager.GetString("SlideRangeDialogView_CancelButtonContent", resourceCulture);
            }
        }
        
        public static string SlideRangeDialogView_ContinueButtonContent {
            get {
                return ResourceManager.GetString("SlideRangeDialogView_ContinueButtonContent", resourceCulture);
            }
        }
        
        public static string SlideRangeDialogView_WindowTitle {
            get {
                return ResourceManager.GetString("SlideRangeDialogView_WindowTitle", resourceCulture);
            }
        }
        
        public static string SlideView_Next10SlideContent {
            get {
                return ResourceManager.GetString("SlideView_Next10SlideContent", resourceCulture);
            }
        }
        
        public static string SlideView_Next10SlideToolTip {
            get {
                return ResourceManager.GetString("SlideView_Next10SlideToolTip", resourceCulture);
            }
        }
        
        public static string SlideView_NextSlideContent {
            get {
                return ResourceManager.GetString("SlideView_NextSlideContent", resourceCulture);
            }
        }
        
        public static string SlideView_NextSlideToolTip {
            get {
                return ResourceManager.GetString("SlideView_NextSlideToolTip", resourceCulture);
            }
        }
        
        public static string SlideView_Prev10SlideContent {
            get {
                return ResourceManager.GetString("SlideView_Prev10SlideContent", resourceCulture);
            }
        }
        
        public static string SlideView_Prev10SlideToolTip {
            get {
                return ResourceManager.GetString("SlideView_Prev10SlideToolTip", resourceCulture);
            }
        }
        
        public static string SlideView_PrevSlideContent {
            get {
                return ResourceManager.GetString("SlideView_PrevSlideContent", resourceCulture);
            }
        }
        
        public static string SlideView_PrevSlideToolTip {
            get {
                return ResourceManager.GetString("SlideView_PrevSlideToolTip", resourceCulture);
            }
        }
        
        public static string StartupTaskDialogService_First1 {
            get {
                return ResourceManager.GetString("StartupTaskDialogService_First1", resourceCulture);
            }
        }
        
        public static string StartupTaskDialogService_First2 {
            get {
                return ResourceManager.GetString("StartupTaskDialogService_First2", resourceCulture);
            }
        }
        
        public static string StartupTaskDialogService_First3 {
            get {
                return ResourceManager.GetString("StartupTaskDialogService_First3", resourceCulture);
            }
        }
        
        public static string StartupTaskDialogService_First4 {
            get {
                return ResourceManager.GetString("StartupTaskDialogService_First4", resourceCulture);
            }
        }
        
        public static string StartupTaskDialogService_FirstCaption {
            get {
                return ResourceManager.GetString("StartupTaskDialogService_FirstCaption", resourceCulture);
            }
        }
        
        public static string StartupTaskDialogService_FirstInstructionText {
            get {
                return ResourceManager.GetString("StartupTaskDialogService_FirstInstructionText", resourceCulture);
            }
        }
        
        public static string StartupTaskDialogService_FirstText {
            get {
                return ResourceManager.GetString("StartupTaskDialogService_FirstText", resourceCulture);
            }
        }
        
        public static string StartupTaskDialogService_Second1 {
            get {
                return ResourceManager.GetString("StartupTaskDialogService_Second1", resourceCulture);
            }
        }
        
        public static string StartupTaskDialogService_Second2 {
            get {
                return ResourceManager.GetString("StartupTaskDialogService_Second2", resourceCulture);
            }
        }
        
        public static string StartupTaskDialogService_Second3 {
            get {
                return ResourceManager.GetString("StartupTaskDialogService_Second3", resourceCulture);
            }
        }
        
        public static string StartupTaskDialogService_SecondCaption {
            get {
                return ResourceManager.GetString("StartupTaskDialogService_SecondCaption", resourceCulture);
            }
        }
        
        public static string StartupTaskDialogService_SecondInstructionText {
            get {
                return ResourceManager.GetString("StartupTaskDialogService_SecondInstructionText", resourceCulture);
            }
        }
        
        public static string StartupTaskDialogService_SecondText {
            get {
                return ResourceManager.GetString("StartupTaskDialogService_SecondText", resourceCulture);
            }
        }
        
        public static string StartupTaskDialogService_UnavailableCaption {
            get {
                return ResourceManager.GetString("StartupTaskDialogService_UnavailableCaption", resourceCulture);
            }
        }
        
        public static string StartupTaskDialogService_UnavailableInstructionText {
            get {
                return ResourceManager.GetString("StartupTaskDialogService_UnavailableInstructionText", resourceCulture);
            }
        }
        
        public static string TranslationDictionaryView_AddContent {
            get {
                return ResourceManager.GetString("TranslationDictionaryView_AddContent", resourceCulture);
            }
        }
        
        public static string TranslationDictionaryView_CloseContent {
            get {
                return ResourceManager.GetString("TranslationDictionaryView_CloseContent", resourceCulture);
            }
        }
        
        public static string TranslationDictionaryView_EditContent {
            get {
                return ResourceManager.GetString("TranslationDictionaryView_EditContent", resourceCulture);
            }
        }
        
        public static string TranslationDictionaryView_LanguageColumnHeader {
            get {
                return ResourceManager.GetString("TranslationDictionaryView_LanguageColumnHeader", resourceCulture);
            }
        }
        
        public static string TranslationDictionaryView_LanguageLabelContent {
            get {
                return ResourceManager.GetString("TranslationDictionaryView_LanguageLabelContent", resourceCulture);
            }
        }
        
        public static string TranslationDictionaryView_RemoveContent {
            get {
                return ResourceManager.GetString("TranslationDictionaryView_RemoveContent", resourceCulture);
            }
        }
        
        public static string TranslationDictionaryView_SaveContent {
            get {
                return ResourceManager.GetString("TranslationDictionaryView_SaveContent", resourceCulture);
            }
        }
        
        public static string TranslationDictionaryView_TranslationColumnHeader {
            get {
                return ResourceManager.GetString("TranslationDictionaryView_TranslationColumnHeader", resourceCulture);
            }
        }
        
        public static string TranslationDictionaryView_TranslationLabelContent {
            get {
                return ResourceManager.GetString("TranslationDictionaryView_TranslationLabelContent", resourceCulture);
            }
        }
        
        public static string TranslationDictionaryView_WindowTitle {
            get {
                return ResourceManager.GetString("TranslationDictionaryView_WindowTitle", resourceCulture);
            }
        }
        
        public static string TranslationDictionaryView_WordColumnHeader {
            get {
                return ResourceManager.GetString("TranslationDictionaryView_WordColumnHeader", resourceCulture);
            }
        }
        
        public static string TranslationDictionaryView_WordLabelContent {
            get {
                return ResourceManager.GetString("TranslationDictionaryView_WordLabelContent", resourceCulture);
            }
        }
        
        public static string TranslationView_InputTranslationContent {
            get {
                return ResourceManager.GetString("TranslationView_InputTranslationContent", resourceCulture);
            }
        }
        
        public static string TranslationView_LanguageFromAutoDetect {
            get {
                return ResourceManager.GetString("TranslationView_LanguageFromAutoDetect", resourceCulture);
            }
        }
        
        public static string TranslationView_LanguageFromLabelContent {
            get {
                return ResourceManager.GetString("TranslationView_LanguageFromLabelContent", resourceCulture);
            }
        }
        
        public static string TranslationView_LanguageToLabelContent {
            get {
                return ResourceManager.GetString("TranslationView_LanguageToLabelContent", resourceCulture);
            }
        }
        
        public static string TranslationView_ShowTranslationDictionaryContent {
            get {
                return ResourceManager.GetString("TranslationView_ShowTranslationDictionaryContent", resourceCulture);
            }
        }
        
        public static string TranslationView_Translate1Content {
            get {
                return ResourceManager.GetString("TranslationView_Translate1Content", resourceCulture);
            }
        }
        
        public static string TranslationView_Translate2Content {
            get {
                return ResourceManager.GetString("TranslationView_Translate2Content", resourceCulture);
            }
        }
        
        public static string TranslationView_TranslationFromLabelContent {
            get {
                return ResourceManager.GetString("TranslationView_TranslationFromLabelContent", resourceCulture);
            }
        }
        
        public static string TranslationView_TranslationFromLabelLabelContent {
            get {
                return ResourceManager.GetString("TranslationView_TranslationFromLabelLabelContent", resourceCulture);
            }
        }
        
        public static string VideoJoinerView_AddContent {
            get {
                return ResourceManager.GetString("VideoJoinerView_AddContent", resourceCulture);
            }
        }
        
        public static string VideoJoinerView_CancelContent {
            get {
                return ResourceManager.GetString("VideoJoinerView_CancelContent", resourceCulture);
            }
        }
        
        public static string VideoJoinerView_DescriptionText {
            get {
                return ResourceManager.GetString("VideoJoinerView_DescriptionText", resourceCulture);
            }
        }
        
        public static string VideoJoinerView_FileNameColumnHeader {
            get {
                return ResourceManager.GetString("VideoJoinerView_FileNameColumnHeader", resourceCulture);
            }
        }
        
        public static string VideoJoinerView_JoinContent {
            get {
                return ResourceManager.GetString("VideoJoinerView_JoinContent", resourceCulture);
            }
        }
        
        public static string VideoJoinerView_RemoveContent {
            get {
                return ResourceManager.GetString("VideoJoinerView_RemoveContent", resourceCulture);
            }
        }
        
        public static string VideoJoinerView_RemoveSelectionColumnHeader {
            get {
                return ResourceManager.GetString("VideoJoinerView_RemoveSelectionColumnHeader", resourceCulture);
            }
        }
        
        public static string VideoSaveDialogService_Mp4 {
            get {
                return ResourceManager.GetString("VideoSaveDialogService_Mp4", resourceCulture);
            }
        }
    }
}
