/*
 * Serves localized interface text as static read-only string properties, each fetching its text by
 * a fixed key from one ResourceManager. That manager is created on first use and bound to the
 * embedded resources of this assembly. Every string getter passes the shared resourceCulture
 * field. Setting Culture once therefore redirects all later lookups, and leaving it null lets the
 * manager use the calling thread's current UI culture. No getter keeps the text it returns: each
 * call goes back through the manager, which walks the culture fallback chain and returns null for
 * a key that no resource set it reaches contains.
 */
namespace SolvoZo.Goldfish.Languages {
    using System;


    /// <summary>
    /// The class has no instance state and its constructor is internal, so callers outside the
    /// assembly use it only through its static members. DebuggerNonUserCode makes a debugger with
    /// Just My Code step over these getters instead of into them.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Language {
        
        /// <summary>
        /// Null until the ResourceManager getter first runs. From then on it holds one manager for
        /// the life of the process, and every string property in the class shares it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default and passed as the culture argument of every GetString call below. While
        /// it stays null, each lookup uses the calling thread's CurrentUICulture at the moment of
        /// the call. Set to a specific culture such as fr-FR, lookups try fr-FR, then the neutral
        /// fr, then the neutral resources of the main assembly.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The attribute silences the analyzer rule about uncalled private code for this
        /// constructor, which nothing in this class calls.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Language() {
        }

        /// <summary>
        /// Marked Advanced so editors that honour EditorBrowsable may hide this member from
        /// ordinary completion lists. It stays public and callable.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // ReferenceEquals tests for null without going through any overloaded equality
                // operator. The check makes creation lazy: the first read of any string property
                // triggers it.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the manifest name of the embedded resources
                    // exactly, and the assembly argument is where the manager starts looking, with
                    // satellite assemblies for other cultures found relative to it. A wrong base
                    // name is not reported here; it shows up when GetString first finds no usable
                    // neutral resource set and throws MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SolvoZo.Goldfish.Languages.Language", typeof(Language).Assembly);
                    // The manager is built in a local first and only then stored, so the field
                    // goes straight from null to a fully constructed instance.
                    resourceMan = temp;
                }
                // Every later read returns the same instance, so all properties share the
                // manager's internal per-culture cache of resource sets.
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Static and process-wide rather than per thread: a value set from one thread changes the
        /// culture used by lookups on every thread.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns exactly what was last assigned, which is null when nothing has been
                // assigned. A null result does not report the culture actually in use; that is the
                // thread's CurrentUICulture at lookup time.
                return resourceCulture;
            }
            set {
                // Nothing is checked or refreshed here. Assigning null brings back the
                // thread-UI-culture behaviour, and text that callers read earlier keeps the old
                // language.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// C# identifiers cannot begin with a digit, so the property name needs its leading
        /// underscore. The key string carries the same underscore, so the embedded entry has to be
        /// named "_11Octave" exactly.
        /// </summary>
        public static string _11Octave {
            get {
                // Because this call sits in a getter, a missing or misnamed embedded resource set
                // surfaces as an exception on the first property read rather than at startup. The
                // key itself being absent from every resource set instead yields null.
                return ResourceManager.GetString("_11Octave", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looked up independently of _11Octave. If one of the two entries is absent, only that
        /// getter returns null; the other still resolves.
        /// </summary>
        public static string _13Octave {
            get {
                return ResourceManager.GetString("_13Octave", resourceCulture);
            }
        }
        
        /// <summary>
        /// A different key from the OpenAfterSave property further down. The two are separate
        /// entries, and each culture's resource set can give them different text.
        /// </summary>
        public static string _3D_OpenAfterSave {
            get {
                return ResourceManager.GetString("_3D_OpenAfterSave", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter, like the others, runs a fresh lookup on each call. A caller that stores the
        /// returned string keeps that language even after Culture changes.
        /// </summary>
        public static string Above {
            get {
                return ResourceManager.GetString("Above", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal key does not depend on the property name. A refactoring tool that renames
        /// the property leaves the literal alone, while editing the literal without renaming the
        /// embedded entry makes the lookup return null.
        /// </summary>
        public static string AcousticFingerprintEditor {
            get {
                return ResourceManager.GetString("AcousticFingerprintEditor", resourceCulture);
            }
        }
        
        public static string AcousticFingerprintLibrary {
            get {
                return ResourceManager.GetString("AcousticFingerprintLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys are matched case-sensitively, since IgnoreCase is never set on the manager.
        /// "ACOutSettings" would not find an entry spelled with different capitals, such as
        /// "AcOutSettings".
        /// </summary>
        public static string ACOutSettings {
            get {
                return ResourceManager.GetString("ACOutSettings", resourceCulture);
            }
        }
        
        /// <summary>
        /// ActionLevels and Actions, below, are separate keys. The shared prefix means nothing to
        /// the lookup, which compares whole key strings.
        /// </summary>
        public static string ActionLevels {
            get {
                return ResourceManager.GetString("ActionLevels", resourceCulture);
            }
        }
        
        public static string Actions {
            get {
                return ResourceManager.GetString("Actions", resourceCulture);
            }
        }
        
        public static string Active {
            get {
                return ResourceManager.GetString("Active", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digits in this key are only part of its name. Nothing in this class reads, parses or
        /// applies a number from it.
        /// </summary>
        public static string Add4dBToAssumedLevel {
            get {
                return ResourceManager.GetString("Add4dBToAssumedLevel", resourceCulture);
            }
        }
        
        public static string AddCustomFeed {
            get {
                return ResourceManager.GetString("AddCustomFeed", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter only supplies text. Whatever action the caller offers under this label is
        /// carried out elsewhere.
        /// </summary>
        public static string AddExisting {
            get {
                return ResourceManager.GetString("AddExisting", resourceCulture);
            }
        }
        
        public static string AdditionalInformation {
            get {
                return ResourceManager.GetString("AdditionalInformation", resourceCulture);
            }
        }
        
        public static string AdditionalNotesHere {
            get {
                return ResourceManager.GetString("AdditionalNotesHere", resourceCulture);
            }
        }
        
        /// <summary>
        /// AddToFavourites and RemoveFromFavourites are unrelated entries to the manager. Keeping a
        /// pair consistent across languages depends on each resource set, not on this class.
        /// </summary>
        public static string AddToFavourites {
            get {
                return ResourceManager.GetString("AddToFavourites", resourceCulture);
            }
        }
        
        public static string AdjustSpeakerVolume {
            get {
                return ResourceManager.GetString("AdjustSpeakerVolume", resourceCulture);
            }
        }
        
        /// <summary>
        /// AdjustVolume100, AdjustVolume50 and AdjustVolume75 are three independent keys. The class
        /// has no accessor that builds a key from a number, so code choosing one by value must map
        /// the number to the right property itself.
        /// </summary>
        public static string AdjustVolume100 {
            get {
                return ResourceManager.GetString("AdjustVolume100", resourceCulture);
            }
        }
        
        /// <summary>
        /// If a culture-specific set lacks this entry, the manager falls back to the parent culture
        /// and then to the neutral resources before returning null.
        /// </summary>
        public static string AdjustVolume50 {
            get {
                return ResourceManager.GetString("AdjustVolume50", resourceCulture);
            }
        }
        
        public static string AdjustVolume75 {
            get {
                return ResourceManager.GetString("AdjustVolume75", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned as one whole string. This class does no concatenation, trimming or formatting
        /// on anything it returns.
        /// </summary>
        public static string AdjustVolumeTooHigh {
            get {
                return ResourceManager.GetString("AdjustVolumeTooHigh", resourceCulture);
            }
        }
        
        public static string AdjustWindowsVolume {
            get {
                return ResourceManager.GetString("AdjustWindowsVolume", resourceCulture);
            }
        }
        
        /// <summary>
        /// A separate key from AdjustWindowsVolume above. The trailing digits keep the names apart
        /// and are not interpreted.
        /// </summary>
        public static string AdjustWindowsVolume100 {
            get {
                return ResourceManager.GetString("AdjustWindowsVolume100", resourceCulture);
            }
        }
        
        public static string Advanced {
            get {
                return ResourceManager.GetString("Advanced", resourceCulture);
            }
        }
        
        public static string AdvancedSettings {
            get {
                return ResourceManager.GetString("AdvancedSettings", resourceCulture);
            }
        }
        
        /// <summary>
        /// AFPDownloadReady, AFPFailed and AFPImportReady share a prefix, but each is resolved on
        /// its own and may be present in a given culture while the others are not.
        /// </summary>
        public static string AFPDownloadReady {
            get {
                return ResourceManager.GetString("AFPDownloadReady", resourceCulture);
            }
        }
        
        public static string AFPFailed {
            get {
                return ResourceManager.GetString("AFPFailed", resourceCulture);
            }
        }
        
        public static string AFPImportReady {
            get {
                return ResourceManager.GetString("AFPImportReady", resourceCulture);
            }
        }
        
        /// <summary>
        /// This string property, like every one here, has no setter, so the text can be changed
        /// only through the embedded resources, never at run time through this class.
        /// </summary>
        public static string AllDefendersReport {
            get {
                return ResourceManager.GetString("AllDefendersReport", resourceCulture);
            }
        }
        
        public static string AllMeasurementsHeader {
            get {
                return ResourceManager.GetString("AllMeasurementsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        /// The culture used is read from the shared static field at the moment of this call, not
        /// when the class was first touched.
        /// </summary>
        public static string AllSettingsHaveDefaults {
            get {
                return ResourceManager.GetString("AllSettingsHaveDefaults", resourceCulture);
            }
        }
        
        public static string AnalysisMode {
            get {
                return ResourceManager.GetString("AnalysisMode", resourceCulture);
            }
        }
        
        /// <summary>
        /// Short connective words such as this one and Or are returned as whole strings. If callers
        /// build sentences from several strings, this class does not adjust word order for any
        /// culture.
        /// </summary>
        public static string And {
            get {
                return ResourceManager.GetString("And", resourceCulture);
            }
        }
        
        public static string Approval {
            get {
                return ResourceManager.GetString("Approval", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is these three capitals exactly as written. The lookup neither expands nor
        /// normalises it.
        /// </summary>
        public static string APV {
            get {
                return ResourceManager.GetString("APV", resourceCulture);
            }
        }
        
        public static string AssumedLevel {
            get {
                return ResourceManager.GetString("AssumedLevel", resourceCulture);
            }
        }
        
        /// <summary>
        /// The string is returned as stored. This class adds no trailing punctuation or ellipsis.
        /// </summary>
        public static string AttachSelectedPicture {
            get {
                return ResourceManager.GetString("AttachSelectedPicture", resourceCulture);
            }
        }
        
        public static string Audio {
            get {
                return ResourceManager.GetString("Audio", resourceCulture);
            }
        }
        
        public static string AudioOutputDevice {
            get {
                return ResourceManager.GetString("AudioOutputDevice", resourceCulture);
            }
        }
        
        /// <summary>
        /// Resolved the same way as every other key. A message about an unsupported feature is
        /// plain text here and carries no status or error code.
        /// </summary>
        public static string AudioPlaybackNotSupported {
            get {
                return ResourceManager.GetString("AudioPlaybackNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        /// AudioPostTriggerTime and AudioPreTriggerTime, below, differ only in their prefix.
        /// Exchanging the literals between the two getters would silently swap their texts.
        /// </summary>
        public static string AudioPostTriggerTime {
            get {
                return ResourceManager.GetString("AudioPostTriggerTime", resourceCulture);
            }
        }
        
        public static string AudioPreTriggerTime {
            get {
                return ResourceManager.GetString("AudioPreTriggerTime", resourceCulture);
            }
        }
        
        public static string AudioQuality {
            get {
                return ResourceManager.GetString("AudioQuality", resourceCulture);
            }
        }
        
        public static string AudioSettings {
            get {
                return ResourceManager.GetString("AudioSettings", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each call resolves through the manager's cache. Reading this property in a tight loop
        /// repeats the lookup but not the loading of the resource set.
        /// </summary>
        public static string AudioStorage {
            get {
                return ResourceManager.GetString("AudioStorage", resourceCulture);
            }
        }
        
        public static string AudioTriggers {
            get {
                return ResourceManager.GetString("AudioTriggers", resourceCulture);
            }
        }
        
        public static string Audit {
            get {
                return ResourceManager.GetString("Audit", resourceCulture);
            }
        }
        
        /// <summary>
        /// Distinct from MeasurementNotFound further down. The two keys are looked up separately
        /// even though their names overlap.
        /// </summary>
        public static string AuditMeasurementNotFound {
            get {
                return ResourceManager.GetString("AuditMeasurementNotFound", resourceCulture);
            }
        }
        
        public static string AuditStore {
            get {
                return ResourceManager.GetString("AuditStore", resourceCulture);
            }
        }
        
        /// <summary>
        /// AuditVerified and AuditVerifiedValue are separate entries. Callers must read the one
        /// they mean, since neither getter falls back to the other.
        /// </summary>
        public static string AuditVerified {
            get {
                return ResourceManager.GetString("AuditVerified", resourceCulture);
            }
        }
        
        public static string AuditVerifiedValue {
            get {
                return ResourceManager.GetString("AuditVerifiedValue", resourceCulture);
            }
        }
        
        /// <summary>
        /// AuditVerifyFailed and AuditVerifyFailedValue, below, follow the same split as the
        /// verified pair above, and each resolves on its own.
        /// </summary>
        public static string AuditVerifyFailed {
            get {
                return ResourceManager.GetString("AuditVerifyFailed", resourceCulture);
            }
        }
        
        public static string AuditVerifyFailedValue {
            get {
                return ResourceManager.GetString("AuditVerifyFailedValue", resourceCulture);
            }
        }
        
        public static string AutoRepeat {
            get {
                return ResourceManager.GetString("AutoRepeat", resourceCulture);
            }
        }
        
        /// <summary>
        /// AWeighted and AWeighting, below, differ only in their endings. The exact spelling
        /// decides which entry is found.
        /// </summary>
        public static string AWeighted {
            get {
                return ResourceManager.GetString("AWeighted", resourceCulture);
            }
        }
        
        public static string AWeighting {
            get {
                return ResourceManager.GetString("AWeighting", resourceCulture);
            }
        }
        
        public static string BackErase {
            get {
                return ResourceManager.GetString("BackErase", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is independent of BackErase above. Removing one entry from the resources leaves
        /// the other getter working.
        /// </summary>
        public static string BackEraseTime {
            get {
                return ResourceManager.GetString("BackEraseTime", resourceCulture);
            }
        }
        
        public static string BackupSettings {
            get {
                return ResourceManager.GetString("BackupSettings", resourceCulture);
            }
        }
        
        public static string Band {
            get {
                return ResourceManager.GetString("Band", resourceCulture);
            }
        }
        
        public static string Bars {
            get {
                return ResourceManager.GetString("Bars", resourceCulture);
            }
        }
        
        public static string Basic {
            get {
                return ResourceManager.GetString("Basic", resourceCulture);
            }
        }
        
        /// <summary>
        /// Basic and BasicSettings are separate entries. Substring relationships between keys have
        /// no effect on lookup.
        /// </summary>
        public static string BasicSettings {
            get {
                return ResourceManager.GetString("BasicSettings", resourceCulture);
            }
        }
        
        public static string BatteryStatus {
            get {
                return ResourceManager.GetString("BatteryStatus", resourceCulture);
            }
        }
        
        public static string Below {
            get {
                return ResourceManager.GetString("Below", resourceCulture);
            }
        }
        
        public static string Broadband {
            get {
                return ResourceManager.GetString("Broadband", resourceCulture);
            }
        }
        
        public static string BrowseForPicture {
            get {
                return ResourceManager.GetString("BrowseForPicture", resourceCulture);
            }
        }
        
        /// <summary>
        /// Long keys like this one are matched character for character. A single changed letter in
        /// the literal yields null rather than the nearest entry.
        /// </summary>
        public static string BrowseOnlineAcousticFingerprintLibrary {
            get {
                return ResourceManager.GetString("BrowseOnlineAcousticFingerprintLibrary", resourceCulture);
            }
        }
        
        public static string Building {
            get {
                return ResourceManager.GetString("Building", resourceCulture);
            }
        }
        
        public static string Calculation {
            get {
                return ResourceManager.GetString("Calculation", resourceCulture);
            }
        }
        
        public static string CalculationOptions {
            get {
                return ResourceManager.GetString("CalculationOptions", resourceCulture);
            }
        }
        
        public static string Calibrated {
            get {
                return ResourceManager.GetString("Calibrated", resourceCulture);
            }
        }
        
        /// <summary>
        /// CalibrationAfter and CalibrationBefore, below, are a pair of independent keys. Swapping
        /// the literals would swap their texts without any error.
        /// </summary>
        public static string CalibrationAfter {
            get {
                return ResourceManager.GetString("CalibrationAfter", resourceCulture);
            }
        }
        
        public static string CalibrationBefore {
            get {
                return ResourceManager.GetString("CalibrationBefore", resourceCulture);
            }
        }
        
        public static string CalibrationInformation {
            get {
                return ResourceManager.GetString("CalibrationInformation", resourceCulture);
            }
        }
        
        public static string CalibrationLevel {
            get {
                return ResourceManager.GetString("CalibrationLevel", resourceCulture);
            }
        }
        
        public static string Change {
            get {
                return ResourceManager.GetString("Change", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this text does nothing else. The getter neither records nor triggers any change
        /// to settings.
        /// </summary>
        public static string ChangeAfterRestart {
            get {
                return ResourceManager.GetString("ChangeAfterRestart", resourceCulture);
            }
        }
        
        public static string ChangeAudioLocation {
            get {
                return ResourceManager.GetString("ChangeAudioLocation", resourceCulture);
            }
        }
        
        public static string ChangeLiveDataTypes {
            get {
                return ResourceManager.GetString("ChangeLiveDataTypes", resourceCulture);
            }
        }
        
        public static string ChangePicture {
            get {
                return ResourceManager.GetString("ChangePicture", resourceCulture);
            }
        }
        
        public static string CheckAuditStore {
            get {
                return ResourceManager.GetString("CheckAuditStore", resourceCulture);
            }
        }
        
        public static string CheckInstrumentClock {
            get {
                return ResourceManager.GetString("CheckInstrumentClock", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lower-case "and" inside the key is significant. Because lookup is case-sensitive, a
        /// key written "ChooseDataAndCalculation" would not find this entry.
        /// </summary>
        public static string ChooseDataandCalculation {
            get {
                return ResourceManager.GetString("ChooseDataandCalculation", resourceCulture);
            }
        }
        
        /// <summary>
        /// ChooseLowerColourLevel and ChooseUpperColourLevel, below, use the same spelling of
        /// "Colour". A key spelled differently would miss the entry.
        /// </summary>
        public static string ChooseLowerColourLevel {
            get {
                return ResourceManager.GetString("ChooseLowerColourLevel", resourceCulture);
            }
        }
        
        public static string ChooseUpperColourLevel {
            get {
                return ResourceManager.GetString("ChooseUpperColourLevel", resourceCulture);
            }
        }
        
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        public static string ClearAudio {
            get {
                return ResourceManager.GetString("ClearAudio", resourceCulture);
            }
        }
        
        public static string ClearCache {
            get {
                return ResourceManager.GetString("ClearCache", resourceCulture);
            }
        }
        
        /// <summary>
        /// ClearingMemory, ClearMemory and ClearMemoryPrompt are three entries. The getter order
        /// follows alphabetical key order, not any workflow.
        /// </summary>
        public static string ClearingMemory {
            get {
                return ResourceManager.GetString("ClearingMemory", resourceCulture);
            }
        }
        
        public static string ClearMemory {
            get {
                return ResourceManager.GetString("ClearMemory", resourceCulture);
            }
        }
        
        public static string ClearMemoryPrompt {
            get {
                return ResourceManager.GetString("ClearMemoryPrompt", resourceCulture);
            }
        }
        
        public static string ClearUnused {
            get {
                return ResourceManager.GetString("ClearUnused", resourceCulture);
            }
        }
        
        public static string ClickToEnlarge {
            get {
                return ResourceManager.GetString("ClickToEnlarge", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each culture's resource set can hold its own wording for this key. Where one does not,
        /// the neutral text is returned instead.
        /// </summary>
        public static string ClockChangedMessage {
            get {
                return ResourceManager.GetString("ClockChangedMessage", resourceCulture);
            }
        }
        
        public static string CloseAllTabs {
            get {
                return ResourceManager.GetString("CloseAllTabs", resourceCulture);
            }
        }
        
        public static string CollapseAll {
            get {
                return ResourceManager.GetString("CollapseAll", resourceCulture);
            }
        }
        
        public static string CombinePopOutWindows {
            get {
                return ResourceManager.GetString("CombinePopOutWindows", resourceCulture);
            }
        }
        
        /// <summary>
        /// CombineRules is unrelated to CombinePopOutWindows and CombineSimilarMarkers despite the
        /// common prefix; each has its own entry.
        /// </summary>
        public static string CombineRules {
            get {
                return ResourceManager.GetString("CombineRules", resourceCulture);
            }
        }
        
        public static string CombineSimilarMarkers {
            get {
                return ResourceManager.GetString("CombineSimilarMarkers", resourceCulture);
            }
        }
        
        public static string CommonTasks {
            get {
                return ResourceManager.GetString("CommonTasks", resourceCulture);
            }
        }
        
        public static string Communications {
            get {
                return ResourceManager.GetString("Communications", resourceCulture);
            }
        }
        
        public static string Comparison {
            get {
                return ResourceManager.GetString("Comparison", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key string is fixed. Changing what the text says needs a change in the embedded
        /// resources, not in this getter.
        /// </summary>
        public static string ConfigureEmailTwitter {
            get {
                return ResourceManager.GetString("ConfigureEmailTwitter", resourceCulture);
            }
        }
        
        public static string ConfigureInstrument {
            get {
                return ResourceManager.GetString("ConfigureInstrument", resourceCulture);
            }
        }
        
        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        public static string ConnectedTo {
            get {
                return ResourceManager.GetString("ConnectedTo", resourceCulture);
            }
        }
        
        public static string CopyingSettings {
            get {
                return ResourceManager.GetString("CopyingSettings", resourceCulture);
            }
        }
        
        public static string CopyTemplate {
            get {
                return ResourceManager.GetString("CopyTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing X is part of the key only, and this class substitutes nothing into the
        /// text. If the stored text holds format items, the caller's string.Format must supply
        /// matching arguments, or it throws FormatException at that call.
        /// </summary>
        public static string CopyToX {
            get {
                return ResourceManager.GetString("CopyToX", resourceCulture);
            }
        }
        
        public static string Cosine {
            get {
                return ResourceManager.GetString("Cosine", resourceCulture);
            }
        }
        
        /// <summary>
        /// CPUGPUComparison, CPUScore and GPUScore are separate lookups. The capital-letter runs
        /// must match the entry names exactly.
        /// </summary>
        public static string CPUGPUComparison {
            get {
                return ResourceManager.GetString("CPUGPUComparison", resourceCulture);
            }
        }
        
        public static string CPUScore {
            get {
                return ResourceManager.GetString("CPUScore", resourceCulture);
            }
        }
        
        public static string CreateDesktopShortcut {
            get {
                return ResourceManager.GetString("CreateDesktopShortcut", resourceCulture);
            }
        }
        
        public static string CreateGroupFromSelected {
            get {
                return ResourceManager.GetString("CreateGroupFromSelected", resourceCulture);
            }
        }
        
        public static string CreateMarker {
            get {
                return ResourceManager.GetString("CreateMarker", resourceCulture);
            }
        }
        
        public static string CreateMeasurements {
            get {
                return ResourceManager.GetString("CreateMeasurements", resourceCulture);
            }
        }
        
        /// <summary>
        /// A short, generic key like this one is still a single entry. Every caller that reads it
        /// gets the same text for a given culture.
        /// </summary>
        public static string CreateNew {
            get {
                return ResourceManager.GetString("CreateNew", resourceCulture);
            }
        }
        
        public static string CreatePerson {
            get {
                return ResourceManager.GetString("CreatePerson", resourceCulture);
            }
        }
        
        public static string CreatePlace {
            get {
                return ResourceManager.GetString("CreatePlace", resourceCulture);
            }
        }
        
        public static string CreateProject {
            get {
                return ResourceManager.GetString("CreateProject", resourceCulture);
            }
        }
        
        /// <summary>
        /// CriterionLevel and CriterionTime, below, are independent. A missing entry for either
        /// returns null for that property only.
        /// </summary>
        public static string CriterionLevel {
            get {
                return ResourceManager.GetString("CriterionLevel", resourceCulture);
            }
        }
        
        public static string CriterionTime {
            get {
                return ResourceManager.GetString("CriterionTime", resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        /// <summary>
        /// CustomDuration, CustomerDetails and CustomTimer sort together here but are unrelated
        /// entries.
        /// </summary>
        public static string CustomDuration {
            get {
                return ResourceManager.GetString("CustomDuration", resourceCulture);
            }
        }
        
        public static string CustomerDetails {
            get {
                return ResourceManager.GetString("CustomerDetails", resourceCulture);
            }
        }
        
        public static string CustomIntegratorsAvailable {
            get {
                return ResourceManager.GetString("CustomIntegratorsAvailable", resourceCulture);
            }
        }
        
        public static string CustomiseReport {
            get {
                return ResourceManager.GetString("CustomiseReport", resourceCulture);
            }
        }
        
        public static string CustomTimer {
            get {
                return ResourceManager.GetString("CustomTimer", resourceCulture);
            }
        }
        
        public static string Data {
            get {
                return ResourceManager.GetString("Data", resourceCulture);
            }
        }
        
        /// <summary>
        /// Lookups do not depend on any database or connection state. The getter returns the same
        /// text whatever the application is doing.
        /// </summary>
        public static string DatabaseInUse {
            get {
                return ResourceManager.GetString("DatabaseInUse", resourceCulture);
            }
        }
        
        public static string Databases {
            get {
                return ResourceManager.GetString("Databases", resourceCulture);
            }
        }
        
        public static string DataRate {
            get {
                return ResourceManager.GetString("DataRate", resourceCulture);
            }
        }
        
        public static string DataType {
            get {
                return ResourceManager.GetString("DataType", resourceCulture);
            }
        }
        
        /// <summary>
        /// The six Date_ keys differ only in their suffixes. This class returns whatever text each
        /// one holds and applies none of them as a date pattern.
        /// </summary>
        public static string Date_DDMMYY_Dot {
            get {
                return ResourceManager.GetString("Date_DDMMYY_Dot", resourceCulture);
            }
        }
        
        public static string Date_DDMMYY_Hyphen {
            get {
                return ResourceManager.GetString("Date_DDMMYY_Hyphen", resourceCulture);
            }
        }
        
        public static string Date_DDMMYY_Stroke {
            get {
                return ResourceManager.GetString("Date_DDMMYY_Stroke", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MM-first and DD-first keys are distinct entries. Choosing among them, and using the
        /// result, is left entirely to callers.
        /// </summary>
        public static string Date_MMDDYY_Hyphen {
            get {
                return ResourceManager.GetString("Date_MMDDYY_Hyphen", resourceCulture);
            }
        }
        
        public static string Date_MMDDYY_Stroke {
            get {
                return ResourceManager.GetString("Date_MMDDYY_Stroke", resourceCulture);
            }
        }
        
        public static string Date_YYMMDD_Hyphen {
            get {
                return ResourceManager.GetString("Date_YYMMDD_Hyphen", resourceCulture);
            }
        }
        
        /// <summary>
        /// DateAndTimeFormat and DateFormat, below, are separate keys, and neither getter formats a
        /// date itself.
        /// </summary>
        public static string DateAndTimeFormat {
            get {
                return ResourceManager.GetString("DateAndTimeFormat", resourceCulture);
            }
        }
        
        public static string DateFormat {
            get {
                return ResourceManager.GetString("DateFormat", resourceCulture);
            }
        }
        
        public static string DayEveningNight {
            get {
                return ResourceManager.GetString("DayEveningNight", resourceCulture);
            }
        }
        
        /// <summary>
        /// DayEveningNight and DayEveningNightTimes are separate entries. The suffix alone decides
        /// which text is returned.
        /// </summary>
        public static string DayEveningNightTimes {
            get {
                return ResourceManager.GetString("DayEveningNightTimes", resourceCulture);
            }
        }
        
        public static string Days {
            get {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }
        
        public static string DCOutSettings {
            get {
                return ResourceManager.GetString("DCOutSettings", resourceCulture);
            }
        }
        
        public static string DecreasePriority {
            get {
                return ResourceManager.GetString("DecreasePriority", resourceCulture);
            }
        }
        
        /// <summary>
        /// Defender and Defenders, below, are separate singular and plural keys. This class does no
        /// pluralisation, so callers choose the form.
        /// </summary>
        public static string Defender {
            get {
                return ResourceManager.GetString("Defender", resourceCulture);
            }
        }
        
        public static string Defenders {
            get {
                return ResourceManager.GetString("Defenders", resourceCulture);
            }
        }
        
        public static string DeleteAllMeasurements {
            get {
                return ResourceManager.GetString("DeleteAllMeasurements", resourceCulture);
            }
        }
        
        public static string DeleteDatabase {
            get {
                return ResourceManager.GetString("DeleteDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        /// DeletedMeasurements differs from DeleteMeasurements, below, by a single letter, so the
        /// literal must be copied exactly.
        /// </summary>
        public static string DeletedMeasurements {
            get {
                return ResourceManager.GetString("DeletedMeasurements", resourceCulture);
            }
        }
        
        public static string DeleteMeasurement {
            get {
                return ResourceManager.GetString("DeleteMeasurement", resourceCulture);
            }
        }
        
        public static string DeleteMeasurements {
            get {
                return ResourceManager.GetString("DeleteMeasurements", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading a warning string has no side effect. It does not delete anything or ask for
        /// confirmation.
        /// </summary>
        public static string DeleteMeasurementsWarning {
            get {
                return ResourceManager.GetString("DeleteMeasurementsWarning", resourceCulture);
            }
        }
        
        public static string DeletePerson {
            get {
                return ResourceManager.GetString("DeletePerson", resourceCulture);
            }
        }
        
        public static string DeletePlace {
            get {
                return ResourceManager.GetString("DeletePlace", resourceCulture);
            }
        }
        
        public static string DeleteProject {
            get {
                return ResourceManager.GetString("DeleteProject", resourceCulture);
            }
        }
        
        public static string DeleteSelected {
            get {
                return ResourceManager.GetString("DeleteSelected", resourceCulture);
            }
        }
        
        /// <summary>
        /// DeleteTheseMeasurements and DeleteThisMeasurement, below, are a plural and singular pair
        /// picked by the caller. Neither getter takes a count.
        /// </summary>
        public static string DeleteTheseMeasurements {
            get {
                return ResourceManager.GetString("DeleteTheseMeasurements", resourceCulture);
            }
        }
        
        public static string DeleteThisMeasurement {
            get {
                return ResourceManager.GetString("DeleteThisMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is used exactly as written, mixed case included. Lookup does not expand or
        /// normalise it.
        /// </summary>
        public static string DENextra {
            get {
                return ResourceManager.GetString("DENextra", resourceCulture);
            }
        }
        
        public static string Department {
            get {
                return ResourceManager.GetString("Department", resourceCulture);
            }
        }
        
        public static string DerTime {
            get {
                return ResourceManager.GetString("DerTime", resourceCulture);
            }
        }
        
        public static string Detail {
            get {
                return ResourceManager.GetString("Detail", resourceCulture);
            }
        }
        
        /// <summary>
        /// A short key such as this one is as exact as a long one. "diff" in lower case would not
        /// match it.
        /// </summary>
        public static string Diff {
            get {
                return ResourceManager.GetString("Diff", resourceCulture);
            }
        }
        
        public static string DimScreenIfIdle {
            get {
                return ResourceManager.GetString("DimScreenIfIdle", resourceCulture);
            }
        }
        
        public static string DisconnectOtherDuringUpdate {
            get {
                return ResourceManager.GetString("DisconnectOtherDuringUpdate", resourceCulture);
            }
        }
        
        public static string DoubleClickToChange {
            get {
                return ResourceManager.GetString("DoubleClickToChange", resourceCulture);
            }
        }
        
        /// <summary>
        /// DownloadAborted, DownloadCache and Downloading are resolved one by one. Nothing ties
        /// them to any download state.
        /// </summary>
        public static string DownloadAborted {
            get {
                return ResourceManager.GetString("DownloadAborted", resourceCulture);
            }
        }
        
        public static string DownloadCache {
            get {
                return ResourceManager.GetString("DownloadCache", resourceCulture);
            }
        }
        
        public static string Downloading {
            get {
                return ResourceManager.GetString("Downloading", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key names a percentage, but this getter takes no argument and inserts no number. Any
        /// progress value is combined with the text by the caller.
        /// </summary>
        public static string DownloadingAudioPercent {
            get {
                return ResourceManager.GetString("DownloadingAudioPercent", resourceCulture);
            }
        }
        
        public static string DownloadMeasurements {
            get {
                return ResourceManager.GetString("DownloadMeasurements", resourceCulture);
            }
        }
        
        public static string DownloadSampleData {
            get {
                return ResourceManager.GetString("DownloadSampleData", resourceCulture);
            }
        }
        
        public static string DragMeasurementOrGroup {
            get {
                return ResourceManager.GetString("DragMeasurementOrGroup", resourceCulture);
            }
        }
        
        /// <summary>
        /// DragMeasurementsHereToAdd and DragMeasurementsHereToRemove, below, differ only at the
        /// end. A swapped literal would show the wrong hint with no error.
        /// </summary>
        public static string DragMeasurementsHereToAdd {
            get {
                return ResourceManager.GetString("DragMeasurementsHereToAdd", resourceCulture);
            }
        }
        
        public static string DragMeasurementsHereToRemove {
            get {
                return ResourceManager.GetString("DragMeasurementsHereToRemove", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key text is looked up the same way as every other. The word "Duplicate" in its name
        /// triggers no checking here.
        /// </summary>
        public static string DuplicateWarning {
            get {
                return ResourceManager.GetString("DuplicateWarning", resourceCulture);
            }
        }
        
        public static string DynamicServer {
            get {
                return ResourceManager.GetString("DynamicServer", resourceCulture);
            }
        }
        
        /// <summary>
        /// The class never parses any date from this text or from any other string it returns.
        /// </summary>
        public static string EarliestDate {
            get {
                return ResourceManager.GetString("EarliestDate", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        /// <summary>
        /// EditPerson, EditPlace and EditProject mirror the Create and Delete keys for the same
        /// items. Each is a separate entry.
        /// </summary>
        public static string EditPerson {
            get {
                return ResourceManager.GetString("EditPerson", resourceCulture);
            }
        }
        
        public static string EditPlace {
            get {
                return ResourceManager.GetString("EditPlace", resourceCulture);
            }
        }
        
        public static string EditProject {
            get {
                return ResourceManager.GetString("EditProject", resourceCulture);
            }
        }
        
        public static string EditTemplate {
            get {
                return ResourceManager.GetString("EditTemplate", resourceCulture);
            }
        }
        
        public static string EditTriggers {
            get {
                return ResourceManager.GetString("EditTriggers", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing underscore is part of the key, so this entry is distinct from any key named
        /// plain "Email".
        /// </summary>
        public static string Email_ {
            get {
                return ResourceManager.GetString("Email_", resourceCulture);
            }
        }
        
        /// <summary>
        /// EmptyDatabaseDownload and EmptyDatabaseSample, below, are independent. The getter does
        /// not inspect whether any database is empty.
        /// </summary>
        public static string EmptyDatabaseDownload {
            get {
                return ResourceManager.GetString("EmptyDatabaseDownload", resourceCulture);
            }
        }
        
        public static string EmptyDatabaseSample {
            get {
                return ResourceManager.GetString("EmptyDatabaseSample", resourceCulture);
            }
        }
        
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        public static string EnableGraphicsCard {
            get {
                return ResourceManager.GetString("EnableGraphicsCard", resourceCulture);
            }
        }
        
        public static string EnableVoiceTag {
            get {
                return ResourceManager.GetString("EnableVoiceTag", resourceCulture);
            }
        }
        
        /// <summary>
        /// The embedded "Ln" is matched with exactly this capitalisation, as in the Ln properties
        /// further down.
        /// </summary>
        public static string EnterCustomLn {
            get {
                return ResourceManager.GetString("EnterCustomLn", resourceCulture);
            }
        }
        
        public static string EnterDescription {
            get {
                return ResourceManager.GetString("EnterDescription", resourceCulture);
            }
        }
        
        public static string EnterSearchTermsHere {
            get {
                return ResourceManager.GetString("EnterSearchTermsHere", resourceCulture);
            }
        }
        
        public static string Environmental {
            get {
                return ResourceManager.GetString("Environmental", resourceCulture);
            }
        }
        
        public static string EventRule {
            get {
                return ResourceManager.GetString("EventRule", resourceCulture);
            }
        }
        
        /// <summary>
        /// Another key with a trailing underscore that is part of the name. "Exceeded" without it
        /// would look for a different entry.
        /// </summary>
        public static string Exceeded_ {
            get {
                return ResourceManager.GetString("Exceeded_", resourceCulture);
            }
        }
        
        public static string Excellent {
            get {
                return ResourceManager.GetString("Excellent", resourceCulture);
            }
        }
        
        public static string ExchangeRate {
            get {
                return ResourceManager.GetString("ExchangeRate", resourceCulture);
            }
        }
        
        public static string Expert {
            get {
                return ResourceManager.GetString("Expert", resourceCulture);
            }
        }
        
        /// <summary>
        /// ExportAudio, ExportData, ExportGraph and ExportTable are four independent entries that
        /// share a prefix.
        /// </summary>
        public static string ExportAudio {
            get {
                return ResourceManager.GetString("ExportAudio", resourceCulture);
            }
        }
        
        public static string ExportData {
            get {
                return ResourceManager.GetString("ExportData", resourceCulture);
            }
        }
        
        public static string ExportGraph {
            get {
                return ResourceManager.GetString("ExportGraph", resourceCulture);
            }
        }
        
        /// <summary>
        /// Distinct from the ExportOptions key below. The trailing underscore belongs to the key.
        /// </summary>
        public static string Exporting_ {
            get {
                return ResourceManager.GetString("Exporting_", resourceCulture);
            }
        }
        
        public static string ExportOptions {
            get {
                return ResourceManager.GetString("ExportOptions", resourceCulture);
            }
        }
        
        public static string ExportTable {
            get {
                return ResourceManager.GetString("ExportTable", resourceCulture);
            }
        }
        
        public static string Exposure {
            get {
                return ResourceManager.GetString("Exposure", resourceCulture);
            }
        }
        
        public static string ExposureDuration {
            get {
                return ResourceManager.GetString("ExposureDuration", resourceCulture);
            }
        }
        
        /// <summary>
        /// ExternalBattery and InternalBattery, further down, are separate entries. The getter
        /// reports no power state, only text.
        /// </summary>
        public static string ExternalBattery {
            get {
                return ResourceManager.GetString("ExternalBattery", resourceCulture);
            }
        }
        
        public static string ExternalPower {
            get {
                return ResourceManager.GetString("ExternalPower", resourceCulture);
            }
        }
        
        /// <summary>
        /// Fast and Slow, further down, are separate entries. No time-weighting value is attached
        /// to either; each is only a label.
        /// </summary>
        public static string Fast {
            get {
                return ResourceManager.GetString("Fast", resourceCulture);
            }
        }
        
        public static string Favourites {
            get {
                return ResourceManager.GetString("Favourites", resourceCulture);
            }
        }
        
        /// <summary>
        /// FetchingMeasurementList_ and FetchingMeasurementListPercent, below, are separate keys.
        /// Only the suffix tells them apart.
        /// </summary>
        public static string FetchingMeasurementList_ {
            get {
                return ResourceManager.GetString("FetchingMeasurementList_", resourceCulture);
            }
        }
        
        public static string FetchingMeasurementListPercent {
            get {
                return ResourceManager.GetString("FetchingMeasurementListPercent", resourceCulture);
            }
        }
        
        public static string FetchingTimeHistoryList {
            get {
                return ResourceManager.GetString("FetchingTimeHistoryList", resourceCulture);
            }
        }
        
        public static string FFTOptions {
            get {
                return ResourceManager.GetString("FFTOptions", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing underscore is part of the key. The getter performs no FFT and returns text
        /// only.
        /// </summary>
        public static string FFTUsing_ {
            get {
                return ResourceManager.GetString("FFTUsing_", resourceCulture);
            }
        }
        
        public static string FileAssociationWarning {
            get {
                return ResourceManager.GetString("FileAssociationWarning", resourceCulture);
            }
        }
        
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        /// <summary>
        /// The word "Above" inside this key is part of the name and is not tied to the separate
        /// Above key near the top.
        /// </summary>
        public static string FilterAssumedLevelAbove {
            get {
                return ResourceManager.GetString("FilterAssumedLevelAbove", resourceCulture);
            }
        }
        
        public static string FilterMode {
            get {
                return ResourceManager.GetString("FilterMode", resourceCulture);
            }
        }
        
        public static string Find {
            get {
                return ResourceManager.GetString("Find", resourceCulture);
            }
        }
        
        public static string Finding {
            get {
                return ResourceManager.GetString("Finding", resourceCulture);
            }
        }
        
        public static string FindPictures {
            get {
                return ResourceManager.GetString("FindPictures", resourceCulture);
            }
        }
        
        public static string Finished {
            get {
                return ResourceManager.GetString("Finished", resourceCulture);
            }
        }
        
        public static string FirmwareUpdate {
            get {
                return ResourceManager.GetString("FirmwareUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        /// FirmwareUpdateBatteryLow and LowBattery, further down, are different entries. A caller
        /// showing one cannot rely on the other's wording.
        /// </summary>
        public static string FirmwareUpdateBatteryLow {
            get {
                return ResourceManager.GetString("FirmwareUpdateBatteryLow", resourceCulture);
            }
        }
        
        public static string FirmwareUpdateDownloadWarning {
            get {
                return ResourceManager.GetString("FirmwareUpdateDownloadWarning", resourceCulture);
            }
        }
        
        /// <summary>
        /// FirmwareUpdateWarning1, FirmwareUpdateWarning2 and FirmwareUpdateWarning3 are three
        /// independent keys. The class offers no indexed accessor, so a caller showing them in
        /// sequence reads each property itself.
        /// </summary>
        public static string FirmwareUpdateWarning1 {
            get {
                return ResourceManager.GetString("FirmwareUpdateWarning1", resourceCulture);
            }
        }
        
        public static string FirmwareUpdateWarning2 {
            get {
                return ResourceManager.GetString("FirmwareUpdateWarning2", resourceCulture);
            }
        }
        
        /// <summary>
        /// If one of the three numbered warning entries is missing for every culture, only its
        /// getter returns null and the others still return text.
        /// </summary>
        public static string FirmwareUpdateWarning3 {
            get {
                return ResourceManager.GetString("FirmwareUpdateWarning3", resourceCulture);
            }
        }
        
        public static string FirmwareVersion {
            get {
                return ResourceManager.GetString("FirmwareVersion", resourceCulture);
            }
        }
        
        /// <summary>
        /// FirstNames is plural while LastName, further down, is singular. Both keys are used
        /// exactly as spelled.
        /// </summary>
        public static string FirstNames {
            get {
                return ResourceManager.GetString("FirstNames", resourceCulture);
            }
        }
        
        public static string Fly {
            get {
                return ResourceManager.GetString("Fly", resourceCulture);
            }
        }
        
        public static string FolderSize {
            get {
                return ResourceManager.GetString("FolderSize", resourceCulture);
            }
        }
        
        public static string Format {
            get {
                return ResourceManager.GetString("Format", resourceCulture);
            }
        }
        
        public static string FormatPrompt {
            get {
                return ResourceManager.GetString("FormatPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        /// FracExposure and FractionalExposure, below, are separate entries. The shorter key is not
        /// an alias of the longer.
        /// </summary>
        public static string FracExposure {
            get {
                return ResourceManager.GetString("FracExposure", resourceCulture);
            }
        }
        
        public static string FractionalExposure {
            get {
                return ResourceManager.GetString("FractionalExposure", resourceCulture);
            }
        }
        
        public static string Frequency {
            get {
                return ResourceManager.GetString("Frequency", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscore and "Hz" are part of the key. Nothing here converts or labels frequency
        /// values.
        /// </summary>
        public static string Frequency_Hz {
            get {
                return ResourceManager.GetString("Frequency_Hz", resourceCulture);
            }
        }
        
        /// <summary>
        /// FrequencyAnalysis1 and FrequencyAnalysis2 are separate entries. The digit is the only
        /// part of the key that tells them apart.
        /// </summary>
        public static string FrequencyAnalysis1 {
            get {
                return ResourceManager.GetString("FrequencyAnalysis1", resourceCulture);
            }
        }
        
        public static string FrequencyAnalysis2 {
            get {
                return ResourceManager.GetString("FrequencyAnalysis2", resourceCulture);
            }
        }
        
        /// <summary>
        /// FrequencyBands1 and FrequencyBands2, below, follow the same numbered-pair pattern and
        /// are resolved independently.
        /// </summary>
        public static string FrequencyBands1 {
            get {
                return ResourceManager.GetString("FrequencyBands1", resourceCulture);
            }
        }
        
        public static string FrequencyBands2 {
            get {
                return ResourceManager.GetString("FrequencyBands2", resourceCulture);
            }
        }
        
        public static string FrequencyFFT {
            get {
                return ResourceManager.GetString("FrequencyFFT", resourceCulture);
            }
        }
        
        public static string FrequencyResolution {
            get {
                return ResourceManager.GetString("FrequencyResolution", resourceCulture);
            }
        }
        
        public static string FrequencyWeighting {
            get {
                return ResourceManager.GetString("FrequencyWeighting", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with Frequency_Hz, the underscore and unit letters are part of the key and carry no
        /// value.
        /// </summary>
        public static string Gain_dB {
            get {
                return ResourceManager.GetString("Gain_dB", resourceCulture);
            }
        }
        
        /// <summary>
        /// Gaussian, Cosine, Rectangular and Triangular are separate entries scattered
        /// alphabetically. The class does not group them or compute any window.
        /// </summary>
        public static string Gaussian {
            get {
                return ResourceManager.GetString("Gaussian", resourceCulture);
            }
        }
        
        public static string GenerateFullFFT {
            get {
                return ResourceManager.GetString("GenerateFullFFT", resourceCulture);
            }
        }
        
        public static string GetOlderMeasurements {
            get {
                return ResourceManager.GetString("GetOlderMeasurements", resourceCulture);
            }
        }
        
        /// <summary>
        /// GoesAbove and GoesBelow, below, are distinct from the plain Above and Below keys.
        /// </summary>
        public static string GoesAbove {
            get {
                return ResourceManager.GetString("GoesAbove", resourceCulture);
            }
        }
        
        public static string GoesBelow {
            get {
                return ResourceManager.GetString("GoesBelow", resourceCulture);
            }
        }
        
        public static string GoToAudioView {
            get {
                return ResourceManager.GetString("GoToAudioView", resourceCulture);
            }
        }
        
        public static string GoToFrequencyBandsView {
            get {
                return ResourceManager.GetString("GoToFrequencyBandsView", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lower-case "to" here is deliberate in the key and differs from GoToAudioView and its
        /// neighbours. Because matching is case-sensitive, "GoToMeasurement" would not find this
        /// entry.
        /// </summary>
        public static string GotoMeasurement {
            get {
                return ResourceManager.GetString("GotoMeasurement", resourceCulture);
            }
        }
        
        public static string GoToTimeHistoryView {
            get {
                return ResourceManager.GetString("GoToTimeHistoryView", resourceCulture);
            }
        }
        
        public static string GPUScore {
            get {
                return ResourceManager.GetString("GPUScore", resourceCulture);
            }
        }
        
        /// <summary>
        /// GraphicsCardFaster and GraphicsCardSlower, further down, are a pair of fixed texts. The
        /// getter compares no speeds.
        /// </summary>
        public static string GraphicsCardFaster {
            get {
                return ResourceManager.GetString("GraphicsCardFaster", resourceCulture);
            }
        }
        
        public static string GraphicsCardOptions {
            get {
                return ResourceManager.GetString("GraphicsCardOptions", resourceCulture);
            }
        }
        
        public static string GraphicsCardSlower {
            get {
                return ResourceManager.GetString("GraphicsCardSlower", resourceCulture);
            }
        }
        
        public static string GroupActions {
            get {
                return ResourceManager.GetString("GroupActions", resourceCulture);
            }
        }
        
        public static string GroupDownloadedMeasurements {
            get {
                return ResourceManager.GetString("GroupDownloadedMeasurements", resourceCulture);
            }
        }
        
        public static string Hearing {
            get {
                return ResourceManager.GetString("Hearing", resourceCulture);
            }
        }
        
        public static string HideFeed {
            get {
                return ResourceManager.GetString("HideFeed", resourceCulture);
            }
        }
        
        public static string HighChannel {
            get {
                return ResourceManager.GetString("HighChannel", resourceCulture);
            }
        }
        
        public static string Highest {
            get {
                return ResourceManager.GetString("Highest", resourceCulture);
            }
        }
        
        /// <summary>
        /// HighestLAFMax and HighestLCPeak, below, are separate from the LAFMax and LCPeak keys
        /// further down. The prefix makes them distinct entries.
        /// </summary>
        public static string HighestLAFMax {
            get {
                return ResourceManager.GetString("HighestLAFMax", resourceCulture);
            }
        }
        
        public static string HighestLCPeak {
            get {
                return ResourceManager.GetString("HighestLCPeak", resourceCulture);
            }
        }
        
        public static string HighLevelTooltip {
            get {
                return ResourceManager.GetString("HighLevelTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter records nothing. Reading this text is not an acceptance of anything by the
        /// user.
        /// </summary>
        public static string IAccept {
            get {
                return ResourceManager.GetString("IAccept", resourceCulture);
            }
        }
        
        public static string IDNumber {
            get {
                return ResourceManager.GetString("IDNumber", resourceCulture);
            }
        }
        
        public static string ImportFromInstrument {
            get {
                return ResourceManager.GetString("ImportFromInstrument", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing underscore is part of the key, so the getter needs the literal with it.
        /// </summary>
        public static string Importing_ {
            get {
                return ResourceManager.GetString("Importing_", resourceCulture);
            }
        }
        
        public static string Improved {
            get {
                return ResourceManager.GetString("Improved", resourceCulture);
            }
        }
        
        public static string Impulse {
            get {
                return ResourceManager.GetString("Impulse", resourceCulture);
            }
        }
        
        public static string IncludeAudio {
            get {
                return ResourceManager.GetString("IncludeAudio", resourceCulture);
            }
        }
        
        public static string IncludeGroups {
            get {
                return ResourceManager.GetString("IncludeGroups", resourceCulture);
            }
        }
        
        public static string IncludePeoplePlacesProjects {
            get {
                return ResourceManager.GetString("IncludePeoplePlacesProjects", resourceCulture);
            }
        }
        
        public static string IncreasePriority {
            get {
                return ResourceManager.GetString("IncreasePriority", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscore separates the two parts of the key and has to be kept in the literal.
        /// </summary>
        public static string Input_UniqueIdentifier {
            get {
                return ResourceManager.GetString("Input_UniqueIdentifier", resourceCulture);
            }
        }
        
        public static string InstrumentDetails {
            get {
                return ResourceManager.GetString("InstrumentDetails", resourceCulture);
            }
        }
        
        public static string InstrumentInformation {
            get {
                return ResourceManager.GetString("InstrumentInformation", resourceCulture);
            }
        }
        
        public static string InstrumentRemoteControl {
            get {
                return ResourceManager.GetString("InstrumentRemoteControl", resourceCulture);
            }
        }
        
        public static string InstrumentSettings {
            get {
                return ResourceManager.GetString("InstrumentSettings", resourceCulture);
            }
        }
        
        public static string InstrumentSetupComplete {
            get {
                return ResourceManager.GetString("InstrumentSetupComplete", resourceCulture);
            }
        }
        
        public static string InstrumentTemplates {
            get {
                return ResourceManager.GetString("InstrumentTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        /// InstrumentUpdateFinished and InstrumentSetupComplete, above, are separate entries even
        /// though both name an end state.
        /// </summary>
        public static string InstrumentUpdateFinished {
            get {
                return ResourceManager.GetString("InstrumentUpdateFinished", resourceCulture);
            }
        }
        
        public static string Integrating {
            get {
                return ResourceManager.GetString("Integrating", resourceCulture);
            }
        }
        
        public static string IntegratingSettings {
            get {
                return ResourceManager.GetString("IntegratingSettings", resourceCulture);
            }
        }
        
        public static string Interface {
            get {
                return ResourceManager.GetString("Interface", resourceCulture);
            }
        }
        
        public static string InterfaceOptions {
            get {
                return ResourceManager.GetString("InterfaceOptions", resourceCulture);
            }
        }
        
        public static string InternalBattery {
            get {
                return ResourceManager.GetString("InternalBattery", resourceCulture);
            }
        }
        
        public static string Invert {
            get {
                return ResourceManager.GetString("Invert", resourceCulture);
            }
        }
        
        /// <summary>
        /// KeepTheseMeasurementsAndClose and KeepThisMeasurementAndClose, below, are a plural and
        /// singular pair. The caller picks one; neither takes a count.
        /// </summary>
        public static string KeepTheseMeasurementsAndClose {
            get {
                return ResourceManager.GetString("KeepTheseMeasurementsAndClose", resourceCulture);
            }
        }
        
        public static string KeepThisMeasurementAndClose {
            get {
                return ResourceManager.GetString("KeepThisMeasurementAndClose", resourceCulture);
            }
        }
        
        public static string Knowledgebase {
            get {
                return ResourceManager.GetString("Knowledgebase", resourceCulture);
            }
        }
        
        /// <summary>
        /// LAFMax and LCPeak, further down, are short keys matched with exactly this mix of
        /// capitals.
        /// </summary>
        public static string LAFMax {
            get {
                return ResourceManager.GetString("LAFMax", resourceCulture);
            }
        }
        
        /// <summary>
        /// A member cannot share its enclosing type's name in C#, so this property cannot be called
        /// Language. The key string carries the trailing underscore too, and the embedded entry has
        /// to match it.
        /// </summary>
        public static string Language_ {
            get {
                return ResourceManager.GetString("Language_", resourceCulture);
            }
        }
        
        /// <summary>
        /// This text is itself localized, so after Culture changes its own wording follows the new
        /// culture on the next read.
        /// </summary>
        public static string LanguageAndRegionalSettings {
            get {
                return ResourceManager.GetString("LanguageAndRegionalSettings", resourceCulture);
            }
        }
        
        public static string Large {
            get {
                return ResourceManager.GetString("Large", resourceCulture);
            }
        }
        
        public static string LastCalibration {
            get {
                return ResourceManager.GetString("LastCalibration", resourceCulture);
            }
        }
        
        public static string LastCalibrationDate {
            get {
                return ResourceManager.GetString("LastCalibrationDate", resourceCulture);
            }
        }
        
        /// <summary>
        /// LastConnectedAgo and LastConnectedAgo2 are separate keys. The suffix 2 is part of the
        /// name, and neither getter computes an elapsed time.
        /// </summary>
        public static string LastConnectedAgo {
            get {
                return ResourceManager.GetString("LastConnectedAgo", resourceCulture);
            }
        }
        
        public static string LastConnectedAgo2 {
            get {
                return ResourceManager.GetString("LastConnectedAgo2", resourceCulture);
            }
        }
        
        public static string LastFactoryCalibration {
            get {
                return ResourceManager.GetString("LastFactoryCalibration", resourceCulture);
            }
        }
        
        public static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        
        /// <summary>
        /// LastCalibration, LastFactoryCalibration and LastRecalibration are three entries. The
        /// getter holds no calibration data.
        /// </summary>
        public static string LastRecalibration {
            get {
                return ResourceManager.GetString("LastRecalibration", resourceCulture);
            }
        }
        
        public static string LCPeak {
            get {
                return ResourceManager.GetString("LCPeak", resourceCulture);
            }
        }
        
        public static string LegalExposureLimit {
            get {
                return ResourceManager.GetString("LegalExposureLimit", resourceCulture);
            }
        }
        
        public static string LegalPeakLimit {
            get {
                return ResourceManager.GetString("LegalPeakLimit", resourceCulture);
            }
        }
        
        /// <summary>
        /// Lepd and Leq, below, are short keys whose exact capitalisation decides the match.
        /// </summary>
        public static string Lepd {
            get {
                return ResourceManager.GetString("Lepd", resourceCulture);
            }
        }
        
        public static string Leq {
            get {
                return ResourceManager.GetString("Leq", resourceCulture);
            }
        }
        
        public static string Level {
            get {
                return ResourceManager.GetString("Level", resourceCulture);
            }
        }
        
        /// <summary>
        /// LevelColours and LevelRange, below, are independent of the Choose Colour Level keys
        /// earlier.
        /// </summary>
        public static string LevelColours {
            get {
                return ResourceManager.GetString("LevelColours", resourceCulture);
            }
        }
        
        public static string LevelRange {
            get {
                return ResourceManager.GetString("LevelRange", resourceCulture);
            }
        }
        
        public static string LevelRule {
            get {
                return ResourceManager.GetString("LevelRule", resourceCulture);
            }
        }
        
        public static string LimitAndActionValues {
            get {
                return ResourceManager.GetString("LimitAndActionValues", resourceCulture);
            }
        }
        
        public static string Linear {
            get {
                return ResourceManager.GetString("Linear", resourceCulture);
            }
        }
        
        public static string LiveData {
            get {
                return ResourceManager.GetString("LiveData", resourceCulture);
            }
        }
        
        public static string LiveDataBasic {
            get {
                return ResourceManager.GetString("LiveDataBasic", resourceCulture);
            }
        }
        
        public static string LiveDataHistory {
            get {
                return ResourceManager.GetString("LiveDataHistory", resourceCulture);
            }
        }
        
        /// <summary>
        /// Ln and Ln1 to Ln7 are eight separate keys. No indexed accessor exists, so a caller that
        /// needs the text for a numbered slot must map the number to the matching property.
        /// </summary>
        public static string Ln {
            get {
                return ResourceManager.GetString("Ln", resourceCulture);
            }
        }
        
        public static string Ln1 {
            get {
                return ResourceManager.GetString("Ln1", resourceCulture);
            }
        }
        
        public static string Ln2 {
            get {
                return ResourceManager.GetString("Ln2", resourceCulture);
            }
        }
        
        public static string Ln3 {
            get {
                return ResourceManager.GetString("Ln3", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like its neighbours, this numbered key is resolved on its own. An absent entry yields
        /// null only here.
        /// </summary>
        public static string Ln4 {
            get {
                return ResourceManager.GetString("Ln4", resourceCulture);
            }
        }
        
        public static string Ln5 {
            get {
                return ResourceManager.GetString("Ln5", resourceCulture);
            }
        }
        
        public static string Ln6 {
            get {
                return ResourceManager.GetString("Ln6", resourceCulture);
            }
        }
        
        /// <summary>
        /// The last of the numbered Ln keys. Adding an Ln8 would take a new property and a new
        /// embedded entry, because nothing here generates keys.
        /// </summary>
        public static string Ln7 {
            get {
                return ResourceManager.GetString("Ln7", resourceCulture);
            }
        }
        
        /// <summary>
        /// LnOptions and LnSettings, below, are separate entries from the numbered Ln keys.
        /// </summary>
        public static string LnOptions {
            get {
                return ResourceManager.GetString("LnOptions", resourceCulture);
            }
        }
        
        public static string LnSettings {
            get {
                return ResourceManager.GetString("LnSettings", resourceCulture);
            }
        }
        
        /// <summary>
        /// LoadOctaveTimeHistory, LoadThirdOctaveTimeHistory and LoadTimeHistory are separate
        /// texts. The getters load no data.
        /// </summary>
        public static string LoadOctaveTimeHistory {
            get {
                return ResourceManager.GetString("LoadOctaveTimeHistory", resourceCulture);
            }
        }
        
        public static string LoadThirdOctaveTimeHistory {
            get {
                return ResourceManager.GetString("LoadThirdOctaveTimeHistory", resourceCulture);
            }
        }
        
        public static string LoadTimeHistory {
            get {
                return ResourceManager.GetString("LoadTimeHistory", resourceCulture);
            }
        }
        
        /// <summary>
        /// GetString throws InvalidOperationException when the entry under a key is not a string.
        /// This key, like all the others read through GetString, has to hold text.
        /// </summary>
        public static string Logo {
            get {
                return ResourceManager.GetString("Logo", resourceCulture);
            }
        }
        
        public static string LowBattery {
            get {
                return ResourceManager.GetString("LowBattery", resourceCulture);
            }
        }
        
        public static string LowChannel {
            get {
                return ResourceManager.GetString("LowChannel", resourceCulture);
            }
        }
        
        /// <summary>
        /// LowerExposureActionLevel and UpperExposureActionLevel, further down, are a pair of
        /// independent entries. The getter carries no numeric level.
        /// </summary>
        public static string LowerExposureActionLevel {
            get {
                return ResourceManager.GetString("LowerExposureActionLevel", resourceCulture);
            }
        }
        
        public static string LowerPeakActionLevel {
            get {
                return ResourceManager.GetString("LowerPeakActionLevel", resourceCulture);
            }
        }
        
        public static string Lowest {
            get {
                return ResourceManager.GetString("Lowest", resourceCulture);
            }
        }
        
        public static string LowestBand {
            get {
                return ResourceManager.GetString("LowestBand", resourceCulture);
            }
        }
        
        /// <summary>
        /// LowLevelTooltip and HighLevelTooltip, earlier, are separate entries, each resolved on
        /// its own.
        /// </summary>
        public static string LowLevelTooltip {
            get {
                return ResourceManager.GetString("LowLevelTooltip", resourceCulture);
            }
        }
        
        public static string MakeTopLevel {
            get {
                return ResourceManager.GetString("MakeTopLevel", resourceCulture);
            }
        }
        
        public static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }
        
        public static string Manufacturer {
            get {
                return ResourceManager.GetString("Manufacturer", resourceCulture);
            }
        }
        
        public static string Map {
            get {
                return ResourceManager.GetString("Map", resourceCulture);
            }
        }
        
        public static string MapView {
            get {
                return ResourceManager.GetString("MapView", resourceCulture);
            }
        }
        
        /// <summary>
        /// Long compound keys are matched whole. A shorter or reordered name would not find this
        /// entry.
        /// </summary>
        public static string MarkerDetailsFooterTooltip {
            get {
                return ResourceManager.GetString("MarkerDetailsFooterTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// MarkerExcluded, MarkerIncluded and MarkerPartial are three fixed texts. The getter does
        /// not inspect any marker.
        /// </summary>
        public static string MarkerExcluded {
            get {
                return ResourceManager.GetString("MarkerExcluded", resourceCulture);
            }
        }
        
        public static string MarkerIncluded {
            get {
                return ResourceManager.GetString("MarkerIncluded", resourceCulture);
            }
        }
        
        public static string MarkerPartial {
            get {
                return ResourceManager.GetString("MarkerPartial", resourceCulture);
            }
        }
        
        public static string Max {
            get {
                return ResourceManager.GetString("Max", resourceCulture);
            }
        }
        
        public static string MaxAudioDuration {
            get {
                return ResourceManager.GetString("MaxAudioDuration", resourceCulture);
            }
        }
        
        public static string MaxEvents {
            get {
                return ResourceManager.GetString("MaxEvents", resourceCulture);
            }
        }
        
        public static string Measured {
            get {
                return ResourceManager.GetString("Measured", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing underscore separates this key from the longer Measurement keys that follow,
        /// none of which is a fallback for it.
        /// </summary>
        public static string Measurement_ {
            get {
                return ResourceManager.GetString("Measurement_", resourceCulture);
            }
        }
        
        public static string MeasurementActions {
            get {
                return ResourceManager.GetString("MeasurementActions", resourceCulture);
            }
        }
        
        /// <summary>
        /// Distinct from AuditMeasurementNotFound earlier. Reading this text performs no search.
        /// </summary>
        public static string MeasurementNotFound {
            get {
                return ResourceManager.GetString("MeasurementNotFound", resourceCulture);
            }
        }
        
        public static string MeasurementOptions {
            get {
                return ResourceManager.GetString("MeasurementOptions", resourceCulture);
            }
        }
        
        public static string MeasurementOrGroup {
            get {
                return ResourceManager.GetString("MeasurementOrGroup", resourceCulture);
            }
        }
        
        public static string MeasurementTimer {
            get {
                return ResourceManager.GetString("MeasurementTimer", resourceCulture);
            }
        }
        
        public static string MemoryCleared {
            get {
                return ResourceManager.GetString("MemoryCleared", resourceCulture);
            }
        }
        
        public static string MemoryFree {
            get {
                return ResourceManager.GetString("MemoryFree", resourceCulture);
            }
        }
        
        public static string Menu {
            get {
                return ResourceManager.GetString("Menu", resourceCulture);
            }
        }
        
        public static string Min {
            get {
                return ResourceManager.GetString("Min", resourceCulture);
            }
        }
        
        /// <summary>
        /// MouseDataPanningMode and MousePanningMode, below, differ by one word and are separate
        /// entries.
        /// </summary>
        public static string MouseDataPanningMode {
            get {
                return ResourceManager.GetString("MouseDataPanningMode", resourceCulture);
            }
        }
        
        public static string MousePanningMode {
            get {
                return ResourceManager.GetString("MousePanningMode", resourceCulture);
            }
        }
        
        public static string MouseRotationMode {
            get {
                return ResourceManager.GetString("MouseRotationMode", resourceCulture);
            }
        }
        
        public static string MouseSelectionMode {
            get {
                return ResourceManager.GetString("MouseSelectionMode", resourceCulture);
            }
        }
        
        public static string MoveAudioPopup {
            get {
                return ResourceManager.GetString("MoveAudioPopup", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with CopyToX, the X is only part of the key. The class fills in no target, so any
        /// substitution happens in the caller.
        /// </summary>
        public static string MoveToX {
            get {
                return ResourceManager.GetString("MoveToX", resourceCulture);
            }
        }
        
        public static string MovingAudioFiles {
            get {
                return ResourceManager.GetString("MovingAudioFiles", resourceCulture);
            }
        }
        
        public static string Never {
            get {
                return ResourceManager.GetString("Never", resourceCulture);
            }
        }
        
        /// <summary>
        /// NewEventRule, NewLevelRule and NewRule are separate keys. The getter creates no rule.
        /// </summary>
        public static string NewEventRule {
            get {
                return ResourceManager.GetString("NewEventRule", resourceCulture);
            }
        }
        
        public static string NewInstrumentWizard {
            get {
                return ResourceManager.GetString("NewInstrumentWizard", resourceCulture);
            }
        }
        
        public static string NewLevelRule {
            get {
                return ResourceManager.GetString("NewLevelRule", resourceCulture);
            }
        }
        
        public static string NewRule {
            get {
                return ResourceManager.GetString("NewRule", resourceCulture);
            }
        }
        
        public static string NewTemplate {
            get {
                return ResourceManager.GetString("NewTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        /// No and Yes, further down, are whole strings looked up per culture. Nothing here maps
        /// them to a boolean.
        /// </summary>
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoAudioOutput {
            get {
                return ResourceManager.GetString("NoAudioOutput", resourceCulture);
            }
        }
        
        public static string NoCalibrationFound {
            get {
                return ResourceManager.GetString("NoCalibrationFound", resourceCulture);
            }
        }
        
        public static string NoInstrumentsConnected {
            get {
                return ResourceManager.GetString("NoInstrumentsConnected", resourceCulture);
            }
        }
        
        /// <summary>
        /// NoiseAtWorkDose, NoiseAtWorkEU and NoiseAtWorkUK are three entries distinguished only by
        /// their suffixes.
        /// </summary>
        public static string NoiseAtWorkDose {
            get {
                return ResourceManager.GetString("NoiseAtWorkDose", resourceCulture);
            }
        }
        
        public static string NoiseAtWorkEU {
            get {
                return ResourceManager.GetString("NoiseAtWorkEU", resourceCulture);
            }
        }
        
        public static string NoiseAtWorkUK {
            get {
                return ResourceManager.GetString("NoiseAtWorkUK", resourceCulture);
            }
        }
        
        public static string NoiseNuisance {
            get {
                return ResourceManager.GetString("NoiseNuisance", resourceCulture);
            }
        }
        
        public static string NoiseNuisanceSettings {
            get {
                return ResourceManager.GetString("NoiseNuisanceSettings", resourceCulture);
            }
        }
        
        public static string NoiseTools {
            get {
                return ResourceManager.GetString("NoiseTools", resourceCulture);
            }
        }
        
        public static string NoPicturesFound {
            get {
                return ResourceManager.GetString("NoPicturesFound", resourceCulture);
            }
        }
        
        public static string NoPreviewAvailable {
            get {
                return ResourceManager.GetString("NoPreviewAvailable", resourceCulture);
            }
        }
        
        public static string Normal {
            get {
                return ResourceManager.GetString("Normal", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading an error text raises no exception and logs nothing; it only returns the string.
        /// </summary>
        public static string NoRulesError {
            get {
                return ResourceManager.GetString("NoRulesError", resourceCulture);
            }
        }
        
        public static string NoSupportedGraphicsCard {
            get {
                return ResourceManager.GetString("NoSupportedGraphicsCard", resourceCulture);
            }
        }
        
        public static string NoSupportedGraphicsCardInformation {
            get {
                return ResourceManager.GetString("NoSupportedGraphicsCardInformation", resourceCulture);
            }
        }
        
        public static string NoUpdatesForInstrument {
            get {
                return ResourceManager.GetString("NoUpdatesForInstrument", resourceCulture);
            }
        }
        
        public static string NumberOfFiles {
            get {
                return ResourceManager.GetString("NumberOfFiles", resourceCulture);
            }
        }
        
        public static string NumberOrName {
            get {
                return ResourceManager.GetString("NumberOrName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Octave differs from the _11Octave and _13Octave keys at the top. Each is a separate
        /// entry.
        /// </summary>
        public static string Octave {
            get {
                return ResourceManager.GetString("Octave", resourceCulture);
            }
        }
        
        public static string Off {
            get {
                return ResourceManager.GetString("Off", resourceCulture);
            }
        }
        
        public static string Offset {
            get {
                return ResourceManager.GetString("Offset", resourceCulture);
            }
        }
        
        public static string OnScreen {
            get {
                return ResourceManager.GetString("OnScreen", resourceCulture);
            }
        }
        
        /// <summary>
        /// OpenAfterDownload, OpenAfterSave and _3D_OpenAfterSave are three separate entries.
        /// </summary>
        public static string OpenAfterDownload {
            get {
                return ResourceManager.GetString("OpenAfterDownload", resourceCulture);
            }
        }
        
        public static string OpenAfterSave {
            get {
                return ResourceManager.GetString("OpenAfterSave", resourceCulture);
            }
        }
        
        public static string OpenGroup {
            get {
                return ResourceManager.GetString("OpenGroup", resourceCulture);
            }
        }
        
        public static string OpeningMeasurements {
            get {
                return ResourceManager.GetString("OpeningMeasurements", resourceCulture);
            }
        }
        
        public static string OpenMeasurement {
            get {
                return ResourceManager.GetString("OpenMeasurement", resourceCulture);
            }
        }
        
        public static string OpenMeasurements {
            get {
                return ResourceManager.GetString("OpenMeasurements", resourceCulture);
            }
        }
        
        /// <summary>
        /// OpenSelectedGroup and OpenSelectedMeasurement, below, are fixed texts. Neither getter
        /// checks any selection.
        /// </summary>
        public static string OpenSelectedGroup {
            get {
                return ResourceManager.GetString("OpenSelectedGroup", resourceCulture);
            }
        }
        
        public static string OpenSelectedMeasurement {
            get {
                return ResourceManager.GetString("OpenSelectedMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        /// The X inside the key is part of its name. Any number shown with the text is inserted by
        /// the caller, since this getter takes no argument.
        /// </summary>
        public static string OpenXMeasurementsPopup {
            get {
                return ResourceManager.GetString("OpenXMeasurementsPopup", resourceCulture);
            }
        }
        
        /// <summary>
        /// OptimiseStorage and OptimisingStorage, below, use the same "ise" spelling, which the
        /// literal has to keep to match.
        /// </summary>
        public static string OptimiseStorage {
            get {
                return ResourceManager.GetString("OptimiseStorage", resourceCulture);
            }
        }
        
        public static string OptimisingStorage {
            get {
                return ResourceManager.GetString("OptimisingStorage", resourceCulture);
            }
        }
        
        public static string OptimusCloud {
            get {
                return ResourceManager.GetString("OptimusCloud", resourceCulture);
            }
        }
        
        /// <summary>
        /// Or is resolved independently of And. A culture lacking one of them still returns the
        /// other.
        /// </summary>
        public static string Or {
            get {
                return ResourceManager.GetString("Or", resourceCulture);
            }
        }
        
        public static string OrganisationOptions {
            get {
                return ResourceManager.GetString("OrganisationOptions", resourceCulture);
            }
        }
        
        public static string OrganisationView {
            get {
                return ResourceManager.GetString("OrganisationView", resourceCulture);
            }
        }
        
        public static string Organise {
            get {
                return ResourceManager.GetString("Organise", resourceCulture);
            }
        }
        
        public static string OrganiseDatabases {
            get {
                return ResourceManager.GetString("OrganiseDatabases", resourceCulture);
            }
        }
        
        public static string OrganiseIntoCategories {
            get {
                return ResourceManager.GetString("OrganiseIntoCategories", resourceCulture);
            }
        }
        
        public static string OtherValues {
            get {
                return ResourceManager.GetString("OtherValues", resourceCulture);
            }
        }
        
        public static string Overall {
            get {
                return ResourceManager.GetString("Overall", resourceCulture);
            }
        }
        
        /// <summary>
        /// OverallCalcIs has mixed-case "Calc", which the key has to keep exactly.
        /// </summary>
        public static string OverallCalcIs {
            get {
                return ResourceManager.GetString("OverallCalcIs", resourceCulture);
            }
        }
        
        /// <summary>
        /// OverallChart1 and OverallChart2, below, are a numbered pair of independent entries.
        /// </summary>
        public static string OverallChart1 {
            get {
                return ResourceManager.GetString("OverallChart1", resourceCulture);
            }
        }
        
        public static string OverallChart2 {
            get {
                return ResourceManager.GetString("OverallChart2", resourceCulture);
            }
        }
        
        public static string OverlayAndIgnoreTimes {
            get {
                return ResourceManager.GetString("OverlayAndIgnoreTimes", resourceCulture);
            }
        }
        
        public static string OverrideStartEndTimes {
            get {
                return ResourceManager.GetString("OverrideStartEndTimes", resourceCulture);
            }
        }
        
        /// <summary>
        /// Very short keys like this one give no hint of context. Their text is whatever each
        /// culture's resource set stores.
        /// </summary>
        public static string Pack {
            get {
                return ResourceManager.GetString("Pack", resourceCulture);
            }
        }
        
        public static string PartitionEditor {
            get {
                return ResourceManager.GetString("PartitionEditor", resourceCulture);
            }
        }
        
        public static string PartitionFormatWarning {
            get {
                return ResourceManager.GetString("PartitionFormatWarning", resourceCulture);
            }
        }
        
        public static string PartitionInfo {
            get {
                return ResourceManager.GetString("PartitionInfo", resourceCulture);
            }
        }
        
        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        /// <summary>
        /// Pause and Paused, below, are separate entries. The getter holds no playback state.
        /// </summary>
        public static string Pause {
            get {
                return ResourceManager.GetString("Pause", resourceCulture);
            }
        }

        public static string Paused {
            get {
                return ResourceManager.GetString("Paused", resourceCulture);
            }
        }
        
        public static string PeakFrequencyWeighting {
            get {
                return ResourceManager.GetString("PeakFrequencyWeighting", resourceCulture);
            }
        }
        
        public static string People {
            get {
                return ResourceManager.GetString("People", resourceCulture);
            }
        }
        
        public static string PeriodDuration {
            get {
                return ResourceManager.GetString("PeriodDuration", resourceCulture);
            }
        }
        
        public static string PeriodicCalculation {
            get {
                return ResourceManager.GetString("PeriodicCalculation", resourceCulture);
            }
        }
        
        /// <summary>
        /// PeriodicCalculation and PeriodicCalculationWizard, above and here, are independent keys,
        /// and the getters run no calculation.
        /// </summary>
        public static string PeriodicCalculationWizard {
            get {
                return ResourceManager.GetString("PeriodicCalculationWizard", resourceCulture);
            }
        }
        
        public static string PeriodOptions {
            get {
                return ResourceManager.GetString("PeriodOptions", resourceCulture);
            }
        }
        
        public static string Person {
            get {
                return ResourceManager.GetString("Person", resourceCulture);
            }
        }
        
        public static string Picture {
            get {
                return ResourceManager.GetString("Picture", resourceCulture);
            }
        }
        
        public static string Place {
            get {
                return ResourceManager.GetString("Place", resourceCulture);
            }
        }
        
        public static string Places {
            get {
                return ResourceManager.GetString("Places", resourceCulture);
            }
        }
        
        /// <summary>
        /// PlayPause is one key, not a composition of the Pause entry with any other.
        /// </summary>
        public static string PlayPause {
            get {
                return ResourceManager.GetString("PlayPause", resourceCulture);
            }
        }
        
        public static string PlaySnippet {
            get {
                return ResourceManager.GetString("PlaySnippet", resourceCulture);
            }
        }
        
        public static string PlayVoiceTag {
            get {
                return ResourceManager.GetString("PlayVoiceTag", resourceCulture);
            }
        }
        
        public static string PleaseConnectInstrument {
            get {
                return ResourceManager.GetString("PleaseConnectInstrument", resourceCulture);
            }
        }
        
        /// <summary>
        /// PleaseConnectInstrumentX differs from PleaseConnectInstrument above by the trailing X.
        /// Any instrument name shown with it is added by the caller.
        /// </summary>
        public static string PleaseConnectInstrumentX {
            get {
                return ResourceManager.GetString("PleaseConnectInstrumentX", resourceCulture);
            }
        }
        
        public static string PleaseWait {
            get {
                return ResourceManager.GetString("PleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digits in this key are part of its name. The getter adds no gain to anything.
        /// </summary>
        public static string Plus20dB {
            get {
                return ResourceManager.GetString("Plus20dB", resourceCulture);
            }
        }
        
        public static string PopOutCurrentTab {
            get {
                return ResourceManager.GetString("PopOutCurrentTab", resourceCulture);
            }
        }
        
        /// <summary>
        /// Port0, Port1, PortA and PortB are four separate entries. No accessor maps a port index
        /// or letter to a key.
        /// </summary>
        public static string Port0 {
            get {
                return ResourceManager.GetString("Port0", resourceCulture);
            }
        }
        
        public static string Port1 {
            get {
                return ResourceManager.GetString("Port1", resourceCulture);
            }
        }
        
        public static string PortA {
            get {
                return ResourceManager.GetString("PortA", resourceCulture);
            }
        }
        
        public static string PortB {
            get {
                return ResourceManager.GetString("PortB", resourceCulture);
            }
        }
        
        public static string Position {
            get {
                return ResourceManager.GetString("Position", resourceCulture);
            }
        }
        
        /// <summary>
        /// PositionSLM and PositionSLMDescription, below, are separate entries. The longer one is
        /// not derived from the shorter.
        /// </summary>
        public static string PositionSLM {
            get {
                return ResourceManager.GetString("PositionSLM", resourceCulture);
            }
        }
        
        public static string PositionSLMDescription {
            get {
                return ResourceManager.GetString("PositionSLMDescription", resourceCulture);
            }
        }
        
        public static string PressStartToUpdate {
            get {
                return ResourceManager.GetString("PressStartToUpdate", resourceCulture);
            }
        }
        
        public static string Priority {
            get {
                return ResourceManager.GetString("Priority", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with the other Percent keys, the percentage is not supplied here, because the getter
        /// takes no argument.
        /// </summary>
        public static string ProcessingTimeHistoryPercent {
            get {
                return ResourceManager.GetString("ProcessingTimeHistoryPercent", resourceCulture);
            }
        }
        
        public static string Product {
            get {
                return ResourceManager.GetString("Product", resourceCulture);
            }
        }
        
        public static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }
        
        /// <summary>
        /// Mixed-case keys like this one must keep their capital run exactly for the lookup to
        /// succeed.
        /// </summary>
        public static string ProjectedLEX {
            get {
                return ResourceManager.GetString("ProjectedLEX", resourceCulture);
            }
        }
        
        public static string Projects {
            get {
                return ResourceManager.GetString("Projects", resourceCulture);
            }
        }
        
        public static string QuickReport {
            get {
                return ResourceManager.GetString("QuickReport", resourceCulture);
            }
        }
        
        public static string QuickSettings {
            get {
                return ResourceManager.GetString("QuickSettings", resourceCulture);
            }
        }
        
        public static string Range {
            get {
                return ResourceManager.GetString("Range", resourceCulture);
            }
        }
        
        public static string RateOfChange {
            get {
                return ResourceManager.GetString("RateOfChange", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing underscore is part of the key. Reader, below, is a different entry.
        /// </summary>
        public static string Read_ {
            get {
                return ResourceManager.GetString("Read_", resourceCulture);
            }
        }
        
        public static string Reader {
            get {
                return ResourceManager.GetString("Reader", resourceCulture);
            }
        }
        
        public static string ReaderLastFactoryCal {
            get {
                return ResourceManager.GetString("ReaderLastFactoryCal", resourceCulture);
            }
        }
        
        public static string ReadingAuditStore {
            get {
                return ResourceManager.GetString("ReadingAuditStore", resourceCulture);
            }
        }
        
        /// <summary>
        /// Recently, RecentlyDownloaded and RecentlySmall are three entries. The getters involve no
        /// time calculation.
        /// </summary>
        public static string Recently {
            get {
                return ResourceManager.GetString("Recently", resourceCulture);
            }
        }
        
        public static string RecentlyDownloaded {
            get {
                return ResourceManager.GetString("RecentlyDownloaded", resourceCulture);
            }
        }
        
        public static string RecentlySmall {
            get {
                return ResourceManager.GetString("RecentlySmall", resourceCulture);
            }
        }
        
        /// <summary>
        /// Culture fallback applies here as everywhere. If a specific culture's set lacks this
        /// entry, the neutral text is used.
        /// </summary>
        public static string RecombineTabsWithMainWindow {
            get {
                return ResourceManager.GetString("RecombineTabsWithMainWindow", resourceCulture);
            }
        }
        
        public static string Reconnect {
            get {
                return ResourceManager.GetString("Reconnect", resourceCulture);
            }
        }
        
        public static string RecordAudio {
            get {
                return ResourceManager.GetString("RecordAudio", resourceCulture);
            }
        }
        
        public static string Recorded {
            get {
                return ResourceManager.GetString("Recorded", resourceCulture);
            }
        }
        
        public static string Rectangular {
            get {
                return ResourceManager.GetString("Rectangular", resourceCulture);
            }
        }
        
        public static string ReleaseNotes {
            get {
                return ResourceManager.GetString("ReleaseNotes", resourceCulture);
            }
        }
        
        public static string Remainder {
            get {
                return ResourceManager.GetString("Remainder", resourceCulture);
            }
        }
        
        public static string RemoteControl {
            get {
                return ResourceManager.GetString("RemoteControl", resourceCulture);
            }
        }
        
        /// <summary>
        /// Remove is distinct from the longer Remove keys that follow. Lookup never falls back from
        /// a longer key to a shorter one.
        /// </summary>
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        public static string RemoveDatabase {
            get {
                return ResourceManager.GetString("RemoveDatabase", resourceCulture);
            }
        }
        
        public static string RemoveFromFavourites {
            get {
                return ResourceManager.GetString("RemoveFromFavourites", resourceCulture);
            }
        }
        
        public static string RemoveFromGroup {
            get {
                return ResourceManager.GetString("RemoveFromGroup", resourceCulture);
            }
        }
        
        public static string RemoveGroup {
            get {
                return ResourceManager.GetString("RemoveGroup", resourceCulture);
            }
        }
        
        public static string RemoveTemplate {
            get {
                return ResourceManager.GetString("RemoveTemplate", resourceCulture);
            }
        }
        
        public static string RemovingFiles {
            get {
                return ResourceManager.GetString("RemovingFiles", resourceCulture);
            }
        }
        
        /// <summary>
        /// RemovingFiles and RemovingUnusedAudioFiles are separate entries. The getters delete no
        /// files.
        /// </summary>
        public static string RemovingUnusedAudioFiles {
            get {
                return ResourceManager.GetString("RemovingUnusedAudioFiles", resourceCulture);
            }
        }
        
        /// <summary>
        /// Repeat and RepeatCount, below, are separate entries, and AutoRepeat, earlier, is a
        /// third.
        /// </summary>
        public static string Repeat {
            get {
                return ResourceManager.GetString("Repeat", resourceCulture);
            }
        }
        
        public static string RepeatCount {
            get {
                return ResourceManager.GetString("RepeatCount", resourceCulture);
            }
        }
        
        public static string Replace {
            get {
                return ResourceManager.GetString("Replace", resourceCulture);
            }
        }
        
        public static string ReplaceTemplate {
            get {
                return ResourceManager.GetString("ReplaceTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lower-case "doseBadge" in the middle of this key is significant, so the literal has
        /// to keep that exact case.
        /// </summary>
        public static string Report_doseBadge_Measurement_List {
            get {
                return ResourceManager.GetString("Report_doseBadge_Measurement_List", resourceCulture);
            }
        }
        
        /// <summary>
        /// Report_doseBadge_Summary shares the lower-case segment above and is likewise
        /// case-sensitive.
        /// </summary>
        public static string Report_doseBadge_Summary {
            get {
                return ResourceManager.GetString("Report_doseBadge_Summary", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Report_ keys share a prefix and an underscore, but each names its own entry, and
        /// none is built from the others at run time.
        /// </summary>
        public static string Report_Exposure {
            get {
                return ResourceManager.GetString("Report_Exposure", resourceCulture);
            }
        }
        
        public static string Report_HearingDefender {
            get {
                return ResourceManager.GetString("Report_HearingDefender", resourceCulture);
            }
        }
        
        public static string Report_HearingDefenderList {
            get {
                return ResourceManager.GetString("Report_HearingDefenderList", resourceCulture);
            }
        }
        
        public static string Report_MeasurementList {
            get {
                return ResourceManager.GetString("Report_MeasurementList", resourceCulture);
            }
        }
        
        public static string Report_Octave {
            get {
                return ResourceManager.GetString("Report_Octave", resourceCulture);
            }
        }
        
        public static string Report_Summary {
            get {
                return ResourceManager.GetString("Report_Summary", resourceCulture);
            }
        }
        
        public static string Report_ThirdOctave {
            get {
                return ResourceManager.GetString("Report_ThirdOctave", resourceCulture);
            }
        }
        
        public static string Report_TimeHistory {
            get {
                return ResourceManager.GetString("Report_TimeHistory", resourceCulture);
            }
        }
        
        /// <summary>
        /// ReportID is a separate entry from the Report_ keys. It has no underscore, which the
        /// literal has to match.
        /// </summary>
        public static string ReportID {
            get {
                return ResourceManager.GetString("ReportID", resourceCulture);
            }
        }
        
        public static string ResetTime {
            get {
                return ResourceManager.GetString("ResetTime", resourceCulture);
            }
        }
        
        public static string Resolution {
            get {
                return ResourceManager.GetString("Resolution", resourceCulture);
            }
        }
        
        public static string RestartingInstrument {
            get {
                return ResourceManager.GetString("RestartingInstrument", resourceCulture);
            }
        }
        
        public static string RestoreSelected {
            get {
                return ResourceManager.GetString("RestoreSelected", resourceCulture);
            }
        }
        
        public static string Resultant {
            get {
                return ResourceManager.GetString("Resultant", resourceCulture);
            }
        }
        
        public static string Results {
            get {
                return ResourceManager.GetString("Results", resourceCulture);
            }
        }
        
        /// <summary>
        /// The value comes from the resources like any other string, so a culture's resource set
        /// can supply its own value. Otherwise the neutral one is returned, and nothing here checks
        /// its form.
        /// </summary>
        public static string RSSFeedURL {
            get {
                return ResourceManager.GetString("RSSFeedURL", resourceCulture);
            }
        }
        
        public static string Rules {
            get {
                return ResourceManager.GetString("Rules", resourceCulture);
            }
        }
        
        public static string RulesForSelectedTemplate {
            get {
                return ResourceManager.GetString("RulesForSelectedTemplate", resourceCulture);
            }
        }
        
        public static string RunBenchmark {
            get {
                return ResourceManager.GetString("RunBenchmark", resourceCulture);
            }
        }
        
        public static string Running {
            get {
                return ResourceManager.GetString("Running", resourceCulture);
            }
        }
        
        public static string SampleDownloadError {
            get {
                return ResourceManager.GetString("SampleDownloadError", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is spelled "Snipplet" and the embedded entry has to use the same spelling.
        /// Changing the literal alone would make the lookup return null.
        /// </summary>
        public static string SaveAudioSnippletToFile {
            get {
                return ResourceManager.GetString("SaveAudioSnippletToFile", resourceCulture);
            }
        }
        
        public static string SavedTemplates {
            get {
                return ResourceManager.GetString("SavedTemplates", resourceCulture);
            }
        }
        
        public static string SaveInstrumentClose {
            get {
                return ResourceManager.GetString("SaveInstrumentClose", resourceCulture);
            }
        }
        
        public static string ScreenBrightness {
            get {
                return ResourceManager.GetString("ScreenBrightness", resourceCulture);
            }
        }
        
        public static string ScreenDim {
            get {
                return ResourceManager.GetString("ScreenDim", resourceCulture);
            }
        }
        
        public static string ScreenSaver {
            get {
                return ResourceManager.GetString("ScreenSaver", resourceCulture);
            }
        }
        
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        /// <summary>
        /// SearchingForInstruments and SearchResults are separate texts. The getters search
        /// nothing.
        /// </summary>
        public static string SearchingForInstruments {
            get {
                return ResourceManager.GetString("SearchingForInstruments", resourceCulture);
            }
        }
        
        public static string SearchResults {
            get {
                return ResourceManager.GetString("SearchResults", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        public static string SelectAudioLocation {
            get {
                return ResourceManager.GetString("SelectAudioLocation", resourceCulture);
            }
        }
        
        public static string SelectBrightness {
            get {
                return ResourceManager.GetString("SelectBrightness", resourceCulture);
            }
        }
        
        public static string SelectDateFormat {
            get {
                return ResourceManager.GetString("SelectDateFormat", resourceCulture);
            }
        }
        
        /// <summary>
        /// Many Select keys sort together here, but each getter resolves only its own literal.
        /// </summary>
        public static string SelectedCalculations {
            get {
                return ResourceManager.GetString("SelectedCalculations", resourceCulture);
            }
        }
        
        public static string SelectedDefenderReport {
            get {
                return ResourceManager.GetString("SelectedDefenderReport", resourceCulture);
            }
        }
        
        public static string SelectFirmware {
            get {
                return ResourceManager.GetString("SelectFirmware", resourceCulture);
            }
        }
        
        public static string SelectFlagToBegin {
            get {
                return ResourceManager.GetString("SelectFlagToBegin", resourceCulture);
            }
        }
        
        public static string SelectFreqWeighting {
            get {
                return ResourceManager.GetString("SelectFreqWeighting", resourceCulture);
            }
        }
        
        public static string SelectIntegrators {
            get {
                return ResourceManager.GetString("SelectIntegrators", resourceCulture);
            }
        }
        
        public static string Selection {
            get {
                return ResourceManager.GetString("Selection", resourceCulture);
            }
        }
        
        /// <summary>
        /// SelectionTooLarge and SelectionTooSmall, below, are a pair of independent texts. Neither
        /// getter measures any selection.
        /// </summary>
        public static string SelectionTooLarge {
            get {
                return ResourceManager.GetString("SelectionTooLarge", resourceCulture);
            }
        }
        
        public static string SelectionTooSmall {
            get {
                return ResourceManager.GetString("SelectionTooSmall", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text of this key is localized like the others, so it appears in the culture set
        /// through Culture, or the thread's UI culture when Culture is null.
        /// </summary>
        public static string SelectLanguage {
            get {
                return ResourceManager.GetString("SelectLanguage", resourceCulture);
            }
        }
        
        public static string SelectOverallCalc {
            get {
                return ResourceManager.GetString("SelectOverallCalc", resourceCulture);
            }
        }
        
        public static string SelectRemoteExport {
            get {
                return ResourceManager.GetString("SelectRemoteExport", resourceCulture);
            }
        }
        
        public static string SelectSourceTHData {
            get {
                return ResourceManager.GetString("SelectSourceTHData", resourceCulture);
            }
        }
        
        public static string SelectStandardLn {
            get {
                return ResourceManager.GetString("SelectStandardLn", resourceCulture);
            }
        }
        
        public static string SelectStorageRate {
            get {
                return ResourceManager.GetString("SelectStorageRate", resourceCulture);
            }
        }
        
        public static string SelectTemplateToReplace {
            get {
                return ResourceManager.GetString("SelectTemplateToReplace", resourceCulture);
            }
        }
        
        public static string SelectTimeFormat {
            get {
                return ResourceManager.GetString("SelectTimeFormat", resourceCulture);
            }
        }
        
        public static string SelectTimeWeighting {
            get {
                return ResourceManager.GetString("SelectTimeWeighting", resourceCulture);
            }
        }
        
        public static string SendToInstrument {
            get {
                return ResourceManager.GetString("SendToInstrument", resourceCulture);
            }
        }
        
        public static string SerialPortModes {
            get {
                return ResourceManager.GetString("SerialPortModes", resourceCulture);
            }
        }
        
        /// <summary>
        /// Set, Set1 and Set2 are three entries. The digit suffix is the only thing that tells the
        /// numbered ones apart.
        /// </summary>
        public static string Set {
            get {
                return ResourceManager.GetString("Set", resourceCulture);
            }
        }
        
        public static string Set1 {
            get {
                return ResourceManager.GetString("Set1", resourceCulture);
            }
        }
        
        public static string Set2 {
            get {
                return ResourceManager.GetString("Set2", resourceCulture);
            }
        }
        
        public static string SettingsAndRemoteControl {
            get {
                return ResourceManager.GetString("SettingsAndRemoteControl", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digit in this key is part of its name. The getter rounds nothing.
        /// </summary>
        public static string Show2DecimalPlaces {
            get {
                return ResourceManager.GetString("Show2DecimalPlaces", resourceCulture);
            }
        }
        
        /// <summary>
        /// ShowA and ShowC, below, are single-letter-suffix keys whose exact case decides the
        /// match.
        /// </summary>
        public static string ShowA {
            get {
                return ResourceManager.GetString("ShowA", resourceCulture);
            }
        }
        
        public static string ShowAllMeasurements {
            get {
                return ResourceManager.GetString("ShowAllMeasurements", resourceCulture);
            }
        }
        
        public static string ShowC {
            get {
                return ResourceManager.GetString("ShowC", resourceCulture);
            }
        }
        
        public static string ShowCustomLogo {
            get {
                return ResourceManager.GetString("ShowCustomLogo", resourceCulture);
            }
        }
        
        public static string ShowNewMeasurements {
            get {
                return ResourceManager.GetString("ShowNewMeasurements", resourceCulture);
            }
        }
        
        /// <summary>
        /// ShowOctaveBands, ShowPerson, ShowPlace and ShowProject are independent entries with a
        /// shared prefix.
        /// </summary>
        public static string ShowOctaveBands {
            get {
                return ResourceManager.GetString("ShowOctaveBands", resourceCulture);
            }
        }
        
        public static string ShowPerson {
            get {
                return ResourceManager.GetString("ShowPerson", resourceCulture);
            }
        }
        
        public static string ShowPlace {
            get {
                return ResourceManager.GetString("ShowPlace", resourceCulture);
            }
        }
        
        public static string ShowProject {
            get {
                return ResourceManager.GetString("ShowProject", resourceCulture);
            }
        }
        
        public static string ShowTabs {
            get {
                return ResourceManager.GetString("ShowTabs", resourceCulture);
            }
        }
        
        public static string Signal {
            get {
                return ResourceManager.GetString("Signal", resourceCulture);
            }
        }
        
        public static string Site {
            get {
                return ResourceManager.GetString("Site", resourceCulture);
            }
        }
        
        public static string Size {
            get {
                return ResourceManager.GetString("Size", resourceCulture);
            }
        }
        
        public static string Slow {
            get {
                return ResourceManager.GetString("Slow", resourceCulture);
            }
        }
        
        public static string Small {
            get {
                return ResourceManager.GetString("Small", resourceCulture);
            }
        }
        
        public static string SmallScreenMode {
            get {
                return ResourceManager.GetString("SmallScreenMode", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing underscore separates this key from SMSAlertNumbers and SMSExampleNumber,
        /// which follow.
        /// </summary>
        public static string SMS_ {
            get {
                return ResourceManager.GetString("SMS_", resourceCulture);
            }
        }
        
        public static string SMSAlertNumbers {
            get {
                return ResourceManager.GetString("SMSAlertNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned as stored text. Nothing here validates or formats it as a number.
        /// </summary>
        public static string SMSExampleNumber {
            get {
                return ResourceManager.GetString("SMSExampleNumber", resourceCulture);
            }
        }
        
        public static string Snippet {
            get {
                return ResourceManager.GetString("Snippet", resourceCulture);
            }
        }
        
        public static string SnippetList {
            get {
                return ResourceManager.GetString("SnippetList", resourceCulture);
            }
        }
        
        public static string SoftwareUpdateRequired {
            get {
                return ResourceManager.GetString("SoftwareUpdateRequired", resourceCulture);
            }
        }
        
        public static string SoundLevelMeter {
            get {
                return ResourceManager.GetString("SoundLevelMeter", resourceCulture);
            }
        }
        
        /// <summary>
        /// SpeakerCalibration, SpeakerCalibrationFailed, SpeakerCalibrationSuccessful and
        /// SpeakerCalibrationWizard are four separate entries, picked by the caller from the
        /// outcome it knows.
        /// </summary>
        public static string SpeakerCalibration {
            get {
                return ResourceManager.GetString("SpeakerCalibration", resourceCulture);
            }
        }
        
        public static string SpeakerCalibrationFailed {
            get {
                return ResourceManager.GetString("SpeakerCalibrationFailed", resourceCulture);
            }
        }
        
        public static string SpeakerCalibrationSuccessful {
            get {
                return ResourceManager.GetString("SpeakerCalibrationSuccessful", resourceCulture);
            }
        }
        
        public static string SpeakerCalibrationWizard {
            get {
                return ResourceManager.GetString("SpeakerCalibrationWizard", resourceCulture);
            }
        }
        
        /// <summary>
        /// StandardQuality and StudioQuality, further down, are separate labels. The getter sets no
        /// audio quality.
        /// </summary>
        public static string StandardQuality {
            get {
                return ResourceManager.GetString("StandardQuality", resourceCulture);
            }
        }
        
        public static string StartingDownload {
            get {
                return ResourceManager.GetString("StartingDownload", resourceCulture);
            }
        }
        
        public static string StartUpdate {
            get {
                return ResourceManager.GetString("StartUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        /// Stop and Stopped, below, are separate entries, like Pause and Paused earlier.
        /// </summary>
        public static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }
        
        public static string Stopped {
            get {
                return ResourceManager.GetString("Stopped", resourceCulture);
            }
        }
        
        public static string Storage {
            get {
                return ResourceManager.GetString("Storage", resourceCulture);
            }
        }
        
        public static string StorageManager {
            get {
                return ResourceManager.GetString("StorageManager", resourceCulture);
            }
        }
        
        public static string StorageSettings {
            get {
                return ResourceManager.GetString("StorageSettings", resourceCulture);
            }
        }
        
        public static string StoringAuditRecords {
            get {
                return ResourceManager.GetString("StoringAuditRecords", resourceCulture);
            }
        }
        
        public static string StudioQuality {
            get {
                return ResourceManager.GetString("StudioQuality", resourceCulture);
            }
        }
        
        /// <summary>
        /// SubProjectOf keeps its internal capitals exactly. A different case in the literal would
        /// miss the entry.
        /// </summary>
        public static string SubProjectOf {
            get {
                return ResourceManager.GetString("SubProjectOf", resourceCulture);
            }
        }
        
        public static string SummaryTab {
            get {
                return ResourceManager.GetString("SummaryTab", resourceCulture);
            }
        }
        
        public static string Surface {
            get {
                return ResourceManager.GetString("Surface", resourceCulture);
            }
        }
        
        public static string Sustain {
            get {
                return ResourceManager.GetString("Sustain", resourceCulture);
            }
        }
        
        public static string SustainDuration {
            get {
                return ResourceManager.GetString("SustainDuration", resourceCulture);
            }
        }
        
        /// <summary>
        /// SwitchDatabase and SwitchTemplates, below, are fixed texts. The getters switch nothing.
        /// </summary>
        public static string SwitchDatabase {
            get {
                return ResourceManager.GetString("SwitchDatabase", resourceCulture);
            }
        }
        
        public static string SwitchTemplates {
            get {
                return ResourceManager.GetString("SwitchTemplates", resourceCulture);
            }
        }
        
        public static string SynchroniseTimes {
            get {
                return ResourceManager.GetString("SynchroniseTimes", resourceCulture);
            }
        }
        
        public static string TableView {
            get {
                return ResourceManager.GetString("TableView", resourceCulture);
            }
        }
        
        public static string TemplateDuplicateError {
            get {
                return ResourceManager.GetString("TemplateDuplicateError", resourceCulture);
            }
        }
        
        public static string ThankyouOptimus {
            get {
                return ResourceManager.GetString("ThankyouOptimus", resourceCulture);
            }
        }
        
        public static string ThankyouTrojan {
            get {
                return ResourceManager.GetString("ThankyouTrojan", resourceCulture);
            }
        }
        
        public static string ThenChooseExactOptions {
            get {
                return ResourceManager.GetString("ThenChooseExactOptions", resourceCulture);
            }
        }
        
        /// <summary>
        /// Threshold_dB and Threshold_dBs, below, differ by one letter and are two separate
        /// entries. The literal has to match exactly.
        /// </summary>
        public static string Threshold_dB {
            get {
                return ResourceManager.GetString("Threshold_dB", resourceCulture);
            }
        }
        
        public static string Threshold_dBs {
            get {
                return ResourceManager.GetString("Threshold_dBs", resourceCulture);
            }
        }
        
        public static string ThresholdLow {
            get {
                return ResourceManager.GetString("ThresholdLow", resourceCulture);
            }
        }
        
        /// <summary>
        /// Time_HHMMSS_12 and Time_HHMMSS_24, below, are separate keys. This class applies neither
        /// as a time pattern.
        /// </summary>
        public static string Time_HHMMSS_12 {
            get {
                return ResourceManager.GetString("Time_HHMMSS_12", resourceCulture);
            }
        }
        
        public static string Time_HHMMSS_24 {
            get {
                return ResourceManager.GetString("Time_HHMMSS_24", resourceCulture);
            }
        }
        
        public static string TimeConstant {
            get {
                return ResourceManager.GetString("TimeConstant", resourceCulture);
            }
        }
        
        public static string TimeFormat {
            get {
                return ResourceManager.GetString("TimeFormat", resourceCulture);
            }
        }
        
        /// <summary>
        /// TimeHistory1 and TimeHistory2, below, form a numbered pair resolved independently.
        /// </summary>
        public static string TimeHistory1 {
            get {
                return ResourceManager.GetString("TimeHistory1", resourceCulture);
            }
        }
        
        public static string TimeHistory2 {
            get {
                return ResourceManager.GetString("TimeHistory2", resourceCulture);
            }
        }
        
        public static string TimeHistoryRate {
            get {
                return ResourceManager.GetString("TimeHistoryRate", resourceCulture);
            }
        }
        
        public static string TimeResolution {
            get {
                return ResourceManager.GetString("TimeResolution", resourceCulture);
            }
        }
        
        public static string TimeWeighting {
            get {
                return ResourceManager.GetString("TimeWeighting", resourceCulture);
            }
        }
        
        public static string Today {
            get {
                return ResourceManager.GetString("Today", resourceCulture);
            }
        }
        
        public static string Tolerance {
            get {
                return ResourceManager.GetString("Tolerance", resourceCulture);
            }
        }
        
        public static string Tone {
            get {
                return ResourceManager.GetString("Tone", resourceCulture);
            }
        }
        
        public static string ToneNotSupported {
            get {
                return ResourceManager.GetString("ToneNotSupported", resourceCulture);
            }
        }
        
        public static string ToneRule {
            get {
                return ResourceManager.GetString("ToneRule", resourceCulture);
            }
        }
        
        public static string TotalDuration {
            get {
                return ResourceManager.GetString("TotalDuration", resourceCulture);
            }
        }
        
        public static string TotalLAeq {
            get {
                return ResourceManager.GetString("TotalLAeq", resourceCulture);
            }
        }
        
        /// <summary>
        /// The X is part of the key only. Any count shown with this text is supplied by the caller.
        /// </summary>
        public static string TotalXDatabases {
            get {
                return ResourceManager.GetString("TotalXDatabases", resourceCulture);
            }
        }
        
        public static string TransferMeasurements {
            get {
                return ResourceManager.GetString("TransferMeasurements", resourceCulture);
            }
        }
        
        public static string Triangular {
            get {
                return ResourceManager.GetString("Triangular", resourceCulture);
            }
        }
        
        public static string Trigger {
            get {
                return ResourceManager.GetString("Trigger", resourceCulture);
            }
        }
        
        public static string TriggerActionsInfo {
            get {
                return ResourceManager.GetString("TriggerActionsInfo", resourceCulture);
            }
        }
        
        public static string TriggersNotSupported {
            get {
                return ResourceManager.GetString("TriggersNotSupported", resourceCulture);
            }
        }
        
        public static string TrojanHelp {
            get {
                return ResourceManager.GetString("TrojanHelp", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing underscore is part of the key, and lookup does not strip it.
        /// </summary>
        public static string Twitter_ {
            get {
                return ResourceManager.GetString("Twitter_", resourceCulture);
            }
        }
        
        public static string Unlimited {
            get {
                return ResourceManager.GetString("Unlimited", resourceCulture);
            }
        }
        
        public static string Unweighted {
            get {
                return ResourceManager.GetString("Unweighted", resourceCulture);
            }
        }
        
        /// <summary>
        /// Update is separate from UpdateFailedMessage, UpdatesAreAvailable and UpdateSettings,
        /// which follow, despite the common prefix.
        /// </summary>
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        public static string UpdateFailedMessage {
            get {
                return ResourceManager.GetString("UpdateFailedMessage", resourceCulture);
            }
        }
        
        public static string UpdatesAreAvailable {
            get {
                return ResourceManager.GetString("UpdatesAreAvailable", resourceCulture);
            }
        }
        
        public static string UpdateSettings {
            get {
                return ResourceManager.GetString("UpdateSettings", resourceCulture);
            }
        }
        
        public static string UpdatingSettings {
            get {
                return ResourceManager.GetString("UpdatingSettings", resourceCulture);
            }
        }
        
        public static string UploadFirmware {
            get {
                return ResourceManager.GetString("UploadFirmware", resourceCulture);
            }
        }
        
        public static string Uploading {
            get {
                return ResourceManager.GetString("Uploading", resourceCulture);
            }
        }
        
        public static string UploadToOnlineAcousticFingerprintLibrary {
            get {
                return ResourceManager.GetString("UploadToOnlineAcousticFingerprintLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        /// UpperExposureActionLevel and UpperPeakActionLevel, below, pair with the Lower keys
        /// earlier. All four are independent entries.
        /// </summary>
        public static string UpperExposureActionLevel {
            get {
                return ResourceManager.GetString("UpperExposureActionLevel", resourceCulture);
            }
        }
        
        public static string UpperPeakActionLevel {
            get {
                return ResourceManager.GetString("UpperPeakActionLevel", resourceCulture);
            }
        }
        
        public static string UseAssumedLevel {
            get {
                return ResourceManager.GetString("UseAssumedLevel", resourceCulture);
            }
        }
        
        public static string UseAutoBrightness {
            get {
                return ResourceManager.GetString("UseAutoBrightness", resourceCulture);
            }
        }
        
        public static string Used {
            get {
                return ResourceManager.GetString("Used", resourceCulture);
            }
        }
        
        public static string UseDefenders {
            get {
                return ResourceManager.GetString("UseDefenders", resourceCulture);
            }
        }
        
        /// <summary>
        /// UserIntegratorA and UserIntegratorB, below, differ only in the final letter.
        /// </summary>
        public static string UserIntegratorA {
            get {
                return ResourceManager.GetString("UserIntegratorA", resourceCulture);
            }
        }
        
        public static string UserIntegratorB {
            get {
                return ResourceManager.GetString("UserIntegratorB", resourceCulture);
            }
        }
        
        public static string UserMetric {
            get {
                return ResourceManager.GetString("UserMetric", resourceCulture);
            }
        }
        
        public static string UseSetupWizardToCustomise {
            get {
                return ResourceManager.GetString("UseSetupWizardToCustomise", resourceCulture);
            }
        }
        
        public static string Verifying {
            get {
                return ResourceManager.GetString("Verifying", resourceCulture);
            }
        }
        
        /// <summary>
        /// Version and Version_, below, are two entries. The trailing underscore makes the second a
        /// different key.
        /// </summary>
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        public static string Version_ {
            get {
                return ResourceManager.GetString("Version_", resourceCulture);
            }
        }
        
        public static string Via {
            get {
                return ResourceManager.GetString("Via", resourceCulture);
            }
        }
        
        /// <summary>
        /// ViewEnd, ViewFront, ViewReset and ViewTop are separate texts. The getters change no
        /// view.
        /// </summary>
        public static string ViewEnd {
            get {
                return ResourceManager.GetString("ViewEnd", resourceCulture);
            }
        }
        
        public static string ViewFront {
            get {
                return ResourceManager.GetString("ViewFront", resourceCulture);
            }
        }
        
        public static string ViewReports {
            get {
                return ResourceManager.GetString("ViewReports", resourceCulture);
            }
        }
        
        public static string ViewReset {
            get {
                return ResourceManager.GetString("ViewReset", resourceCulture);
            }
        }
        
        public static string ViewTop {
            get {
                return ResourceManager.GetString("ViewTop", resourceCulture);
            }
        }
        
        public static string VoiceTag {
            get {
                return ResourceManager.GetString("VoiceTag", resourceCulture);
            }
        }
        
        /// <summary>
        /// WarnRuleCount and WarnRuleCountNew, below, are distinct keys, and neither getter counts
        /// rules.
        /// </summary>
        public static string WarnRuleCount {
            get {
                return ResourceManager.GetString("WarnRuleCount", resourceCulture);
            }
        }
        
        public static string WarnRuleCountNew {
            get {
                return ResourceManager.GetString("WarnRuleCountNew", resourceCulture);
            }
        }
        
        public static string WarnTriggerCount {
            get {
                return ResourceManager.GetString("WarnTriggerCount", resourceCulture);
            }
        }
        
        public static string Weekly {
            get {
                return ResourceManager.GetString("Weekly", resourceCulture);
            }
        }
        
        public static string WelcomeToNoiseTools {
            get {
                return ResourceManager.GetString("WelcomeToNoiseTools", resourceCulture);
            }
        }
        
        public static string WindowFunction {
            get {
                return ResourceManager.GetString("WindowFunction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The X time keys come in singular and plural pairs such as XDay and XDays. This class
        /// takes no quantity, so the caller chooses the form, and if the text holds format items
        /// the caller also supplies the number.
        /// </summary>
        public static string XDay {
            get {
                return ResourceManager.GetString("XDay", resourceCulture);
            }
        }
        
        public static string XDays {
            get {
                return ResourceManager.GetString("XDays", resourceCulture);
            }
        }
        
        public static string XHour {
            get {
                return ResourceManager.GetString("XHour", resourceCulture);
            }
        }
        
        public static string XHours {
            get {
                return ResourceManager.GetString("XHours", resourceCulture);
            }
        }
        
        /// <summary>
        /// XMins sits beside XMinute and XMinutes as a third minute key. Each is separate, and none
        /// stands in for another.
        /// </summary>
        public static string XMins {
            get {
                return ResourceManager.GetString("XMins", resourceCulture);
            }
        }
        
        public static string XMinute {
            get {
                return ResourceManager.GetString("XMinute", resourceCulture);
            }
        }
        
        public static string XMinutes {
            get {
                return ResourceManager.GetString("XMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        /// XofXRules keeps a lower-case "of" in the key, which must match exactly. Any numbers
        /// shown with it come from the caller.
        /// </summary>
        public static string XofXRules {
            get {
                return ResourceManager.GetString("XofXRules", resourceCulture);
            }
        }
        
        public static string XSecond {
            get {
                return ResourceManager.GetString("XSecond", resourceCulture);
            }
        }
        
        public static string XSeconds {
            get {
                return ResourceManager.GetString("XSeconds", resourceCulture);
            }
        }
        
        /// <summary>
        /// XWeighted is its own entry, alongside AWeighted earlier and ZWeighted below. This getter
        /// substitutes nothing for the X.
        /// </summary>
        public static string XWeighted {
            get {
                return ResourceManager.GetString("XWeighted", resourceCulture);
            }
        }
        
        public static string Year {
            get {
                return ResourceManager.GetString("Year", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string Yesterday {
            get {
                return ResourceManager.GetString("Yesterday", resourceCulture);
            }
        }
        
        public static string ZoomAll {
            get {
                return ResourceManager.GetString("ZoomAll", resourceCulture);
            }
        }

        /// <summary>
        /// The last string property. Like every getter above it, it passes the shared culture field
        /// to the shared manager, so it follows the same Culture setting and fallback as the rest.
        /// </summary>
        public static string ZWeighted {
            get {
                return ResourceManager.GetString("ZWeighted", resourceCulture);
            }
        }
    }
}
