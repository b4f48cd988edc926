/*
 * Keeps the app's user settings in static fields and mirrors every change into Unity's
 * PlayerPrefs, with some values also written to the ObscuredPrefs store. Most settings have a
 * private backing field, a property and a matching Get/Set method pair. The property and the pair
 * read and write the same field and key, so either path leaves the same state. A few settings have
 * no local field and forward to static members of AngleMath, Coordinate, KeyboardInputField or
 * TraverseAdjustment. LoadSettings and ReloadSettings read stored values back, seed first-run
 * entries and create the account token when none exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.Storage;
using Algorithm;

namespace InterfaceClass {
/// <summary>
/// Static holder, so all callers share one copy of every setting for the life of the process, and
/// nothing resets it except the load methods.
/// </summary>
public static class Preferences
{
               
        /// <summary>
        /// Decoded once, when the type is first used, and never written back to storage.
        /// </summary>
        public static string defaultText = StringDecoder.dhq("BBC=");

        /// <summary>
        /// These four public fields are plain in-memory values: nothing in this class stores or
        /// loads them, so they start from these defaults on every launch.
        /// </summary>
        public static float offsetX = 0;

        public static float smoothing = 0.5f;

        public static float lengthLimit = 20;

        public static string lastMessage = "";

        
            
            /// <summary>
            /// Only the setters assign this field; the AccountToken getter ignores it and reads the
            /// stored value instead.
            /// </summary>
            private static string accountToken;
     
           /// <summary>
           /// The getter reads ObscuredPrefs and returns an empty string when the key is absent.
           /// The setter writes the same value to both PlayerPrefs and ObscuredPrefs. Because it
           /// calls value.ToString(), passing null throws NullReferenceException before either
           /// store is written.
           /// </summary>
           public static string AccountToken {

              get {
                  return ObscuredPrefs.GetString(StringDecoder.dhg(""),"");
               
               }
               set {
                  accountToken = value;
                   PlayerPrefs.SetString(StringDecoder.dhh(""), value.ToString());
                      ObscuredPrefs.SetString(StringDecoder.dhh(""), value.ToString());
               }
           } 


           /// <summary>
           /// Shares the precision field and its key with GetPrecision and SetPrecisionRaw. The
           /// field's initializer further down gives it 10 before any caller can read it.
           /// </summary>
           public static int Precision {

              get {
                  return precision;
               
               }
               set {
                  precision = value;
                   PlayerPrefs.SetInt(StringDecoder.dhk(""), value);
               }
           }    
    
                /// <summary>
                /// Bool settings follow one pattern: the setter updates the field and then stores
                /// value.ToString(). A later load turns the stored string back into a bool by
                /// comparing it with a decoded constant.
                /// </summary>
                private static bool seniorAccount = false;


           /// <summary>
           /// The setter writes to PlayerPrefs at once but never calls PlayerPrefs.Save, so the
           /// value reaches disk when Unity flushes preferences, for example on a normal quit.
           /// </summary>
           public static bool isSeniorAccount {

              get {
                  return seniorAccount;
               
               }
               set {
                  seniorAccount = value;
                   PlayerPrefs.SetString(StringDecoder.dgp(""), value.ToString());
               }
           }  
	    
            private static bool autoSave = false;

		   public static bool isAutoSave {

              get {
                  return autoSave;
               
               }
               set {
                  autoSave = value;
                   PlayerPrefs.SetString(StringDecoder.dgq(""), value.ToString());
                   
               }
           }  
    
    
        private static bool autoSaveInOL = false;
    
	   public static bool isAutoSaveInOL {
    
              get {
                  return autoSaveInOL;
               
               }
               set {
                  autoSaveInOL = value;
                   PlayerPrefs.SetString(StringDecoder.dgr(""), value.ToString());
               }
           }  
    
           
        private static bool dataBackup = false;

		   public static bool isDataBackup {

              get {
                  return dataBackup;
               
               }
               set {
                  dataBackup = value;
                   PlayerPrefs.SetString(StringDecoder.dgs(""), value.ToString());
               }
           }       
    
    
        /// <summary>
        /// Defaults to true, unlike most flags here. A first run with no stored key therefore
        /// reports true.
        /// </summary>
        private static bool distanceFlag = true;

		   public static bool DistanceFlag {

              get {
                  return distanceFlag;
               
               }
               set {
                  distanceFlag = value;
                   PlayerPrefs.SetString(StringDecoder.dgt(""), value.ToString());
               }
           } 

        /// <summary>
        /// Gates every unit label below. While it is false, both label methods and both label
        /// properties return an empty string.
        /// </summary>
        private static bool showUnit = true;

           public static bool isShowUnit {

              get {
                  return showUnit;
               
               }
               set {
                  showUnit = value;
                   PlayerPrefs.SetString(StringDecoder.dgu(""), value.ToString());
               }
           } 

        /// <summary>
        /// Only consulted by GetUnitLabel and UnitLabel, and only while showUnit is true.
        /// </summary>
        private static bool imperialUnit = false;

	   public static bool isImperialUnit {
    
              get {
                  return imperialUnit;
               
               }
               set {
                  imperialUnit = value;
                   PlayerPrefs.SetString(StringDecoder.dgy(""), value.ToString());
               }
           } 
    
    
    
    
        private static bool reservedFlag = false;
            



        

           /// <summary>
           /// Has no backing field here. Reads and writes go straight to AngleMath.Decimal, so a
           /// change made directly on AngleMath shows up here but is not stored.
           /// </summary>
           public static int Decimal {

              get {
                  return AngleMath.Decimal;
               
               }
               set {
                  AngleMath.Decimal = value;
                    PlayerPrefs.SetInt(StringDecoder.dgv("G2VjaW1hbA=="), value);
               }
           }              
     
    
    
           /// <summary>
           /// Forwards to AngleMath.RoundingType in the same way as Decimal, with the same gap for
           /// changes made directly on AngleMath.
           /// </summary>
           public static int RoundingType {

              get {
                  return AngleMath.RoundingType;
               
               }
               set {
                  AngleMath.RoundingType = value;
                    PlayerPrefs.SetInt(StringDecoder.dgx(""), value);
               }
           }    
    
        /// <summary>
        /// Defaults to 2 until a stored value is loaded.
        /// </summary>
        private static int sightsCountValue = 2;
    
           /// <summary>
           /// The setter skips the write when the value is unchanged. For example, setting 2 while
           /// the field already holds 2 stores nothing, so a key that was never written stays
           /// absent.
           /// </summary>
           public static int sightsCount {

              get {
                  return sightsCountValue;
               
               }
               set {
                  if (sightsCountValue != value) {
                      sightsCountValue = value;
                      PlayerPrefs.SetInt(StringDecoder.dhb(""), value);
                  }
               }
           } 
    
        
             private static bool inputDistance = false;
            

           /// <summary>
           /// The same store-as-string pattern as the other bool settings.
           /// </summary>
           public static bool isInputDistance {

              get {
                  return inputDistance;
               
               }
               set {
                  inputDistance = value;
                  PlayerPrefs.SetString(StringDecoder.dhc(""), value.ToString());
               }
           } 
    
        /// <summary>
        /// The default is decoded at type initialization. The setter stores value.ToString(), so
        /// assigning null throws.
        /// </summary>
        private static string levelPointPrefixValue = StringDecoder.dhq("EVA=");

           public static string levelPointPrefix {
 
              get {
                  return levelPointPrefixValue;
               
               }
               set {
                  levelPointPrefixValue = value;
                  PlayerPrefs.SetString(StringDecoder.dhe(""), value.ToString());
               }
           } 
    
        private static string reservedPrefix = StringDecoder.dhq("EQ==");

      
    
         private static int observeOrderValue = 0;
    
           /// <summary>
           /// Int settings are stored with PlayerPrefs.SetInt and read back with GetInt, so no
           /// string parsing is involved.
           /// </summary>
           public static int observeOrder {
 
              get {
                  return observeOrderValue;
               
               }
               set {
                  observeOrderValue = value;
                   PlayerPrefs.SetInt(StringDecoder.dhf(""), value);
               }
           } 
    
            private static bool privacyAgreed = false;

 
           /// <summary>
           /// Starts false and becomes true only through its setter or a loaded key.
           /// </summary>
           public static bool isAgreePrivacyPolicy {
 
              get {
                  return privacyAgreed;
               
               }
               set {
                  privacyAgreed = value;
                   PlayerPrefs.SetString(StringDecoder.dgz(""), value.ToString());
               }
           } 
    
        private static int pcAdCount = 0;

           /// <summary>
           /// Stored as an int. Callers that count upward have to read, increment and assign it
           /// back themselves.
           /// </summary>
           public static int countForPCAd {
 
              get {
                  return pcAdCount;
               
               }
               set {
                  pcAdCount = value;
                   PlayerPrefs.SetInt(StringDecoder.dhi(""), value);
               }
           }       
    
        private static bool showPcAd = true;

           /// <summary>
           /// Defaults to true, so the related display is on until a stored value says otherwise.
           /// </summary>
           public static bool isShowPCAd {
 
              get {
                  return showPcAd;
               
               }
               set {
                  showPcAd = value;
                   PlayerPrefs.SetString(StringDecoder.dhj("1nNTaG93UENBZA=="), value.ToString());
               }
           }
    
    
    
    
        /// <summary>
        /// Backing field shared by the Precision property and the method pair below. Its default of
        /// 10 holds until LoadSettings finds a stored value.
        /// </summary>
        private static int precision = 10;
    
           /// <summary>
           /// The Get/Set methods from here on mirror the properties above: same fields, same keys,
           /// same write-through behaviour.
           /// </summary>
           public static int GetPrecision() {
                  return precision;
               
               }
               public static void SetPrecisionRaw(int value) {
                  precision = value;
                   PlayerPrefs.SetInt(StringDecoder.dhk(""), value);
               }
           
    
    
    
           public static int GetRoundingType() {
                  return AngleMath.RoundingType;
               
               }
               public static void SetRoundingType(int value) {
                  AngleMath.RoundingType = value;
                    PlayerPrefs.SetInt(StringDecoder.dgx(""), value);
               }
    
           public static int GetDecimal() {
                  return AngleMath.Decimal;
               
               }
               public static void SetDecimal(int value) {
                  AngleMath.Decimal = value;
                    PlayerPrefs.SetInt(StringDecoder.dgv("G2VjaW1hbA=="), value);
               }
    
              public static int GetSightsCount() {
                  return sightsCountValue;
               
               }
               /// <summary>
               /// Repeats the sightsCount setter's changed-only check, so storage sees a write only
               /// when the count really changes.
               /// </summary>
               public static void SetSightsCount(int value) {
                  if (sightsCountValue != value) {
                      sightsCountValue = value;
                      PlayerPrefs.SetInt(StringDecoder.dhb(""), value);
                  }
               }

           public static int GetObserveOrder() {
                  return observeOrderValue;
               
               }
               public static void SetObserveOrder(int value) {
                  observeOrderValue = value;
                   PlayerPrefs.SetInt(StringDecoder.dhf(""), value);
               }   

    
    	    
           public static int GetPcAdCount() {
                  return pcAdCount;
               
               }
               public static void SetPcAdCount(int value) {
                  pcAdCount = value;
                   PlayerPrefs.SetInt(StringDecoder.dhi(""), value);
               }

           public static bool GetShowPcAd() {
                  return showPcAd;
               
               }
               public static void SetShowPcAd(bool value) {
                  showPcAd = value;
                   PlayerPrefs.SetString(StringDecoder.dhj("1nNTaG93UENBZA=="), value.ToString());
               }
    
    
          public static string GetLevelPointPrefix() {
                  return levelPointPrefixValue;
               
               }
               public static void SetLevelPointPrefix(string value) {
                  levelPointPrefixValue = value;
                  PlayerPrefs.SetString(StringDecoder.dhe(""), value.ToString());
               } 
    
    
    
    
           public static bool GetShowUnit() {
                  return showUnit;
               
               }
               public static void SetShowUnit(bool value) {
                  showUnit = value;
                   PlayerPrefs.SetString(StringDecoder.dgu(""), value.ToString());
               } 
    
               public static bool GetSeniorAccount() {
                  return seniorAccount;
               
               }
               public static void SetSeniorAccount(bool value) {
                  seniorAccount = value;
                   PlayerPrefs.SetString(StringDecoder.dgp(""), value.ToString());
               }
    
               public static bool GetAutoSave() {
                  return autoSave;
               
               }
               public static void SetAutoSave(bool value) {
                  autoSave = value;
                   PlayerPrefs.SetString(StringDecoder.dgq(""), value.ToString());
                   
               }
    
	        public static bool GetAutoSaveInOL() {
                  return autoSaveInOL;
               
               }
               public static void SetAutoSaveInOL(bool value) {
                  autoSaveInOL = value;
                   PlayerPrefs.SetString(StringDecoder.dgr(""), value.ToString());
               }

	        public static bool GetDataBackup() {
                  return dataBackup;
               
               }
               public static void SetDataBackup(bool value) {
                  dataBackup = value;
                   PlayerPrefs.SetString(StringDecoder.dgs(""), value.ToString());
               }
    
               public static bool GetDistanceFlag() {
                  return distanceFlag;
               
               }
               public static void SetDistanceFlag(bool value) {
                  distanceFlag = value;
                   PlayerPrefs.SetString(StringDecoder.dgt(""), value.ToString());
               } 
    
	   public static bool GetImperialUnit() {
                  return imperialUnit;
               
               }
               public static void SetImperialUnit(bool value) {
                  imperialUnit = value;
                   PlayerPrefs.SetString(StringDecoder.dgy(""), value.ToString());
               }
    
	     /// <summary>
	     /// No local field. The value lives in Coordinate.isXVerticalAxis, and the setter also
	     /// stores it as a string.
	     /// </summary>
	     public static bool GetXYInChina() {
                  return Algorithm.Coordinate.isXVerticalAxis;
               
               }
               public static void SetXYInChina(bool value) {
                  Algorithm.Coordinate.isXVerticalAxis = value;
                   PlayerPrefs.SetString(StringDecoder.dgw(""), value.ToString());
               }
    
               /// <summary>
               /// Forwards to KeyboardInputField.isEnabled and stores the flag as a string.
               /// </summary>
               public static bool GetBuiltInKeyboardEnabled() {
                  return KeyboardInputField.isEnabled;
               
               }
               public static void SetBuiltInKeyboardEnabled(bool value) {
                  KeyboardInputField.isEnabled = value;
                   PlayerPrefs.SetString(StringDecoder.dha(""), value.ToString());
               }
    
               public static bool GetPrivacyAgreed() {
                  return privacyAgreed;
               
               }
               public static void SetPrivacyAgreed(bool value) {
                  privacyAgreed = value;
                   PlayerPrefs.SetString(StringDecoder.dgz(""), value.ToString());
               }
    
        /// <summary>
        /// Places the same decoded string on both sides of text. A null text becomes an empty
        /// string under C# concatenation and does not throw.
        /// </summary>
        public static string WrapText(string text) {
            return StringDecoder.dhp("") + text + StringDecoder.dhp("");
        }
    
            public static bool GetInputDistance() {
                  return inputDistance;
               
               }
               public static void SetInputDistance(bool value) {
                  inputDistance = value;
                   PlayerPrefs.SetString(StringDecoder.dhc(""), value.ToString());
               }
    
    
            /// <summary>
            /// The value is stored with double.ToString() and parsed back with double.TryParse.
            /// Both use the current culture, so a stored value reads back under the same culture
            /// settings.
            /// </summary>
            public static double GetFhAllow() {
                  return TraverseAdjustment.fh_allow;
               
               }
               public static void SetFhAllow(double value) {
                  TraverseAdjustment.fh_allow = value;
                   PlayerPrefs.SetString(StringDecoder.dhd(""), value.ToString());
               }

            /// <summary>
            /// Same behaviour as the AccountToken getter: an empty string when nothing is stored.
            /// </summary>
            public static string GetAccountToken() {
                return ObscuredPrefs.GetString(StringDecoder.dhg(""),"");
            } 

            /// <summary>
            /// Same as the AccountToken setter: it writes both stores and throws on null.
            /// </summary>
            public static void SetAccountToken(string value) {
                accountToken = value;
                PlayerPrefs.SetString(StringDecoder.dhh(""), value.ToString());
                ObscuredPrefs.SetString(StringDecoder.dhh(""), value.ToString());
            }

        /// <summary>
        /// Reads each stored setting back into memory, then seeds first-run entries. Every read is
        /// guarded by HasKey, so on a fresh install the field initializers and the linked classes'
        /// own defaults stay in place. Most reads assign backing fields directly and so write
        /// nothing back. After the reads, entries that are missing are created in ObscuredPrefs and
        /// PlayerPrefs, and the account token is generated if absent. Call it before anything
        /// relies on the loaded values.
        /// </summary>
        public static void LoadSettings() {

                // A stored flag becomes true only when its string equals the decoded constant. Any
                // other stored string gives false.
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    seniorAccount = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    autoSave = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    autoSaveInOL = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    dataBackup = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    imperialUnit = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    distanceFlag = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    showUnit = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    privacyAgreed = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    KeyboardInputField.isEnabled = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    reservedFlag = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                // Int values go directly into AngleMath's statics, bypassing the Decimal and
                // RoundingType setters, so loading causes no write-back.
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    AngleMath.Decimal = PlayerPrefs.GetInt(StringDecoder.dhl(""));
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    AngleMath.RoundingType = PlayerPrefs.GetInt(StringDecoder.dhl(""));
                }
                // Assigns the field directly, skipping the changed-only check and the write the
                // property would do.
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    sightsCountValue = PlayerPrefs.GetInt(StringDecoder.dhl(""));
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    inputDistance = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                // When TryParse fails it sets its out value to 0, so the fallback must reassign
                // 50. For example, an unparsable stored string leaves fh_allow at 50. If the key
                // is absent, TraverseAdjustment.fh_allow keeps whatever value it already had.
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    double fh_allow1 = 50;
                    if (!double.TryParse(PlayerPrefs.GetString(StringDecoder.dhl("")), out fh_allow1)) fh_allow1 = 50;
                    TraverseAdjustment.fh_allow = fh_allow1;
                }
                // Unlike its neighbours, this goes through the levelPointPrefix property, so the
                // loaded string is immediately written back to PlayerPrefs.
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    levelPointPrefix = PlayerPrefs.GetString(StringDecoder.dhl(""));
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    observeOrderValue = PlayerPrefs.GetInt(StringDecoder.dhl(""));
                }
                // If any one of the three checked keys is missing, all four entries are rewritten
                // from the current local clock. Year is stored as a string and Month, Second and
                // Day as ints, so an existing entry can be replaced whenever a sibling is absent.
                if (!ObscuredPrefs.HasKey(StringDecoder.dhl("")) || !ObscuredPrefs.HasKey(StringDecoder.dhl("")) || !ObscuredPrefs.HasKey(StringDecoder.dhl(""))) {
                    System.DateTime current = System.DateTime.Now;

                    ObscuredPrefs.SetString(StringDecoder.dhl(""), current.Year.ToString());

                    ObscuredPrefs.SetInt(StringDecoder.dhl(""), current.Month);

                    ObscuredPrefs.SetInt(StringDecoder.dhl(""), current.Second);

                    ObscuredPrefs.SetInt(StringDecoder.dhl("gWF5"), current.Day);
                }

                // Stores SystemInfo.deviceUniqueIdentifier and a second decoded string, both only
                // on the first run when the checked key is absent.
                if (!ObscuredPrefs.HasKey(StringDecoder.dhl(""))) {
                    ObscuredPrefs.SetString(StringDecoder.dhl(""), SystemInfo.deviceUniqueIdentifier);
                    ObscuredPrefs.SetString(StringDecoder.dhl("kFVJRA=="), StringDecoder.dhl(""));
                }

                // The token is generated only when the checked key is missing. The call sits after
                // the seeding blocks above, so it runs once they have finished.
                if (!ObscuredPrefs.HasKey(StringDecoder.dhl(""))) {
                    GenerateAccountToken();
                }
                // Stored once, as DateTime.Now.ToString(), in the current culture's format. Later
                // loads never overwrite it.
                if (!PlayerPrefs.HasKey(StringDecoder.dhl("gWF0ZVRpbWU="))) {
                    PlayerPrefs.SetString(StringDecoder.dhl("gWF0ZVRpbWU="), DateTime.Now.ToString());
                }
                // Seeds 3000 only when the key is absent, so an existing stored value is never
                // reset.
                if (!PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    PlayerPrefs.SetInt(StringDecoder.dhl(""), 3000);
                }
                // Loaded after the seeding step, so a key seeded just above is already present if
                // it shares this key.
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    pcAdCount = PlayerPrefs.GetInt(StringDecoder.dhl(""));
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl("rHNTaG93UENBZA=="))) {
                    showPcAd = PlayerPrefs.GetString(StringDecoder.dhl("rHNTaG93UENBZA==")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                // The last read of the sequence restores precision. When the key is absent, the
                // field keeps its default of 10.
                if (PlayerPrefs.HasKey(StringDecoder.dhl("qGF4QmFja3Vw"))) {
                    precision = PlayerPrefs.GetInt(StringDecoder.dhl("qGF4QmFja3Vw"));
                }

        }

        /// <summary>
        /// Property form of GetFhAllow and SetFhAllow, with the same culture-dependent string
        /// storage.
        /// </summary>
        public static double fh_allow { get => TraverseAdjustment.fh_allow; set { TraverseAdjustment.fh_allow = value;
                    PlayerPrefs.SetString(StringDecoder.dhd(""), value.ToString()); }
        }


        /// <summary>
        /// Runs the same steps in the same order as LoadSettings, including the first-run seeding
        /// and token generation. Calling it against an empty store therefore creates those entries
        /// too.
        /// </summary>
        public static void ReloadSettings() {
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    seniorAccount = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    autoSave = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    autoSaveInOL = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    dataBackup = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    imperialUnit = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    distanceFlag = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    showUnit = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    privacyAgreed = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    KeyboardInputField.isEnabled = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    reservedFlag = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    AngleMath.Decimal = PlayerPrefs.GetInt(StringDecoder.dhl(""));
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    AngleMath.RoundingType = PlayerPrefs.GetInt(StringDecoder.dhl(""));
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    sightsCountValue = PlayerPrefs.GetInt(StringDecoder.dhl(""));
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    inputDistance = PlayerPrefs.GetString(StringDecoder.dhl("")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    double fh_allow2 = 50;
                    if (!double.TryParse(PlayerPrefs.GetString(StringDecoder.dhl("")), out fh_allow2)) fh_allow2 = 50;
                    TraverseAdjustment.fh_allow = fh_allow2;
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    levelPointPrefix = PlayerPrefs.GetString(StringDecoder.dhl(""));
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    observeOrderValue = PlayerPrefs.GetInt(StringDecoder.dhl(""));
                }
                if (!ObscuredPrefs.HasKey(StringDecoder.dhl("")) || !ObscuredPrefs.HasKey(StringDecoder.dhl("")) || !ObscuredPrefs.HasKey(StringDecoder.dhl(""))) {
                    System.DateTime current = System.DateTime.Now;

                    ObscuredPrefs.SetString(StringDecoder.dhl(""), current.Year.ToString());

                    ObscuredPrefs.SetInt(StringDecoder.dhl(""), current.Month);

                    ObscuredPrefs.SetInt(StringDecoder.dhl(""), current.Second);

                    ObscuredPrefs.SetInt(StringDecoder.dhl("gWF5"), current.Day);
                }

                if (!ObscuredPrefs.HasKey(StringDecoder.dhl(""))) {
                    ObscuredPrefs.SetString(StringDecoder.dhl(""), SystemInfo.deviceUniqueIdentifier);
                    ObscuredPrefs.SetString(StringDecoder.dhl("kFVJRA=="), StringDecoder.dhl(""));
                }

                if (!ObscuredPrefs.HasKey(StringDecoder.dhl(""))) {
                    GenerateAccountToken();
                }
                if (!PlayerPrefs.HasKey(StringDecoder.dhl("gWF0ZVRpbWU="))) {
                    PlayerPrefs.SetString(StringDecoder.dhl("gWF0ZVRpbWU="), DateTime.Now.ToString());
                }
                if (!PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    PlayerPrefs.SetInt(StringDecoder.dhl(""), 3000);
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl(""))) {
                    pcAdCount = PlayerPrefs.GetInt(StringDecoder.dhl(""));
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl("rHNTaG93UENBZA=="))) {
                    showPcAd = PlayerPrefs.GetString(StringDecoder.dhl("rHNTaG93UENBZA==")) == StringDecoder.dhl("kXJ1ZQ==");
                }
                if (PlayerPrefs.HasKey(StringDecoder.dhl("qGF4QmFja3Vw"))) {
                    precision = PlayerPrefs.GetInt(StringDecoder.dhl("qGF4QmFja3Vw"));
                }
        }




          public static void Initialize() {

        }


        public static void Reset() {
            
        }

        /// <summary>
        /// Builds an eight-character token from seven parts: two digits from Random.Next(10, 99),
        /// which gives 10 to 98 because the upper bound is exclusive, and then single characters
        /// from the device ID, a stored string and two stored ints. For example, random 42, device
        /// ID starting "abcdef012", stored string "WXYZ", stored int 15 and salt 7 give "422ZD17a".
        /// The device ID needs at least 9 characters and the stored string at least 4, or Substring
        /// or the indexer throws. Assigning through AccountToken writes both stores.
        /// </summary>
        public static void GenerateAccountToken() {
            // GetInt returns 0 when the key is absent, so salt is "0" and its last character is
            // "0". A negative int contributes a "-" if it is the first or last character taken.
            string salt = ObscuredPrefs.GetInt(StringDecoder.dhm(""),0).ToString();
            string device = SystemInfo.deviceUniqueIdentifier;
            AccountToken =
                new System.Random().Next(10, 99) + 
                device.ToLower().Substring(8, 1) + 
                ObscuredPrefs.GetString(StringDecoder.dhm(""),"")[3].ToString() + 
                device.ToUpper().Substring(3, 1) + 
                ObscuredPrefs.GetInt(StringDecoder.dhm("amVjb25k"),0).ToString().Substring(0, 1) + 
                salt.Substring(salt.Length - 1, 1) + 
                device.ToLower().Substring(0, 1);

        }

        /// <summary>
        /// Performs the same computation as GenerateAccountToken. When the stored values and device
        /// ID are unchanged, successive results can differ only in the two leading random digits.
        /// </summary>
        public static void RegenerateAccountToken() {
            string seed = ObscuredPrefs.GetInt(StringDecoder.dhm(""),0).ToString();
            string deviceId = SystemInfo.deviceUniqueIdentifier;
            AccountToken =
                new System.Random().Next(10, 99) + 
                deviceId.ToLower().Substring(8, 1) + 
                ObscuredPrefs.GetString(StringDecoder.dhm(""),"")[3].ToString() + 
                deviceId.ToUpper().Substring(3, 1) + 
                ObscuredPrefs.GetInt(StringDecoder.dhm("amVjb25k"),0).ToString().Substring(0, 1) + 
                seed.Substring(seed.Length - 1, 1) + 
                deviceId.ToLower().Substring(0, 1);

        }

        /// <summary>
        /// Returns the decoded short label only while isShowUnit is true, and an empty string
        /// otherwise. The ShortUnitLabel property gives the same result.
        /// </summary>
        public static string GetShortUnitLabel() {
            if (isShowUnit) {
                return StringDecoder.dho("fG0=");
            } else {
                return "";
            }
        }
        /// <summary>
        /// Performs the same wrapping as WrapText, using the same decoded string on both sides.
        /// </summary>
        public static string WrapValue(string text) {
            return StringDecoder.dhp("") + text + StringDecoder.dhp("");
        }

        /// <summary>
        /// A two-level choice: with showUnit true and imperialUnit false it returns the second
        /// constant, and with showUnit false it returns an empty string whatever imperialUnit
        /// holds. The UnitLabel property makes the same choice.
        /// </summary>
        public static string GetUnitLabel() {
            if (isShowUnit) {
                if (isImperialUnit) {
                    return StringDecoder.dhn("+3Q=");
                } else {
                    return StringDecoder.dhn("8A==");
                }
            } else {
                return "";
            }
        }

        /// <summary>
        /// Property form of GetShortUnitLabel, reading isShowUnit on every access, so it follows
        /// changes immediately.
        /// </summary>
        public static string ShortUnitLabel {
            get {
                if (isShowUnit) {
                    return StringDecoder.dho("fG0=");
                } else {
                    return "";
                }
            }
        }

        /// <summary>
        /// Property form of GetUnitLabel. It is recomputed on each read from the current showUnit
        /// and imperialUnit values.
        /// </summary>
        public static string UnitLabel {
            get {
                if (isShowUnit) {
                    if (isImperialUnit) {
                        return StringDecoder.dhn("+3Q=");
                    } else {
                        return StringDecoder.dhn("8A==");
                    }
                } else {
                    return "";
                }
            }
        }

        /// <summary>
        /// Property form of the keyboard Get/Set pair, forwarding to KeyboardInputField.isEnabled
        /// and storing the flag as a string.
        /// </summary>
        public static bool isBuiltInKeyboardEnabled { get => KeyboardInputField.isEnabled; set { KeyboardInputField.isEnabled = value;
                    PlayerPrefs.SetString(StringDecoder.dha(""), value.ToString()); }
        }

        /// <summary>
        /// Property form of GetXYInChina and SetXYInChina, backed by Coordinate.isXVerticalAxis and
        /// stored under the same key.
        /// </summary>
        public static bool isXYInChina { get => Algorithm.Coordinate.isXVerticalAxis; set { Algorithm.Coordinate.isXVerticalAxis = value;
                    PlayerPrefs.SetString(StringDecoder.dgw(""), value.ToString()); }
        }
    }
}
