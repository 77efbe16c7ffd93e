/*
 * Holds the tuning values for forty levels and one separate arcade entry, each stored as a
 * serializable LevelDetails record on a MonoBehaviour. On Awake, InitData overwrites most fields
 * of instance[0] through instance[39] with hard-coded numbers, so for those fields the code
 * decides what other scripts read at runtime, not the Inspector. Fields that InitData never writes
 * keep their serialized values, for example ArcadeInstace and the boostUpgradePrice of entries 20
 * to 39. InitData only assigns into arrays and never allocates them, so every array must already
 * have enough slots before Awake runs.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour {
    /// <summary>
    /// LevelDetails holds one level's settings as a plain serializable class, so Unity shows and
    /// saves each element of instance and ArcadeInstace in the Inspector. Because it is a class,
    /// instance[i] is a reference, and InitData writes straight into the stored objects.
    /// </summary>
    [System.Serializable]
    public class LevelDetails
    {
        public string LevelID;
        public int targetGoal;
        public int timeLimit;
        public int totalMedal;
        /// <summary>
        /// InitData sets this to true only for instance[9] and instance[19] and never sets it to
        /// false, so every other entry keeps its serialized value.
        /// </summary>
        public bool isbossLvl;
        /// <summary>
        /// InitData writes slots 0 and 1 for all forty entries, so each array needs at least two
        /// elements or Awake throws IndexOutOfRangeException.
        /// </summary>
        public float[] starReq;                                     //2 index
        /// <summary>
        /// InitData writes slots 0, 1 and 2 for all forty entries, so each array needs at least
        /// three elements.
        /// </summary>
        public float[] boardSpeed;
        /// <summary>
        /// Slots 0 to 2 are written for instance[0] through instance[19] only, so those arrays need
        /// three elements. Entries 20 to 39 keep their serialized prices, and their arrays are
        /// never indexed here.
        /// </summary>
        public int[] boostUpgradePrice;
       
        /// <summary>
        /// In every one of the forty entries, InitData sets rocktFallSpeed, rocktWaveSpeed and
        /// rocktPerWave either all to zero or all to nonzero values, and instance[16] is the first
        /// nonzero entry.
        /// </summary>
        public float rocktFallSpeed;
        public float rocktWaveSpeed;
        public int rocktPerWave;
        /// <summary>
        /// In every entry, fadeInFrequency and totalFadeInBoards are likewise both zero or both
        /// nonzero, and instance[14] is the first nonzero entry.
        /// </summary>
        public float fadeInFrequency;
        public int totalFadeInBoards;
    }

    /// <summary>
    /// This array must hold at least 40 elements because InitData indexes 0 to 39 directly. Any
    /// element past index 39 is left exactly as serialized.
    /// </summary>
    [SerializeField]
    public LevelDetails[] instance;      
    /// <summary>
    /// This field is serialized on its own and InitData never writes it, so its values come only
    /// from the saved Inspector data.
    /// </summary>
    [SerializeField]
    public LevelDetails ArcadeInstace;  
    // Use this for initialization
    void Awake () {
	    // Awake runs before any Start, so scripts that read these values in Start see the
	    // hard-coded numbers. A script that reads them in its own Awake may see the values before
	    // or after this call, depending on script execution order.
	    InitData();
    }
    /// <summary>
    /// The assignments are grouped by field, not by level, so changing one level means editing the
    /// matching index in each group. Every assignment replaces the serialized value, so Inspector
    /// edits to these fields have no effect once Awake has run.
    /// </summary>
    void InitData()
    {
        //************Lvl ID**************/
        instance[0].LevelID = "District 1"; instance[1].LevelID = "District 2"; instance[2].LevelID = "District 3"; 
        // LevelID follows "District n" with n equal to the index plus one, so instance[19] gets
        // "District 20" and instance[39] gets "District 40".
        instance[3].LevelID = "District 4"; instance[4].LevelID = "District 5"; instance[5].LevelID = "District 6";
        instance[6].LevelID = "District 7"; instance[7].LevelID = "District 8"; instance[8].LevelID = "District 9";
        instance[9].LevelID = "District 10"; instance[10].LevelID = "District 11"; instance[11].LevelID = "District 12";
        instance[12].LevelID = "District 13"; instance[13].LevelID = "District 14"; instance[14].LevelID = "District 15";
        instance[15].LevelID = "District 16"; instance[16].LevelID = "District 17"; instance[17].LevelID = "District 18";
        instance[18].LevelID = "District 19"; instance[19].LevelID = "District 20";
        instance[20].LevelID = "District 21"; instance[21].LevelID = "District 22"; instance[22].LevelID = "District 23"; 
        instance[23].LevelID = "District 24"; instance[24].LevelID = "District 25"; instance[25].LevelID = "District 26";
        instance[26].LevelID = "District 27"; instance[27].LevelID = "District 28"; instance[28].LevelID = "District 29";
        instance[29].LevelID = "District 30"; instance[30].LevelID = "District 31"; instance[31].LevelID = "District 32";
        instance[32].LevelID = "District 33"; instance[33].LevelID = "District 34"; instance[34].LevelID = "District 35";
        instance[35].LevelID = "District 36"; instance[36].LevelID = "District 37"; instance[37].LevelID = "District 38";
        instance[38].LevelID = "District 39"; instance[39].LevelID = "District 40";
        //************Star Requirements**************/
        //****Target Score Requirements
        instance[0].starReq[0] = 30;   instance[1].starReq[0] = 30;     instance[2].starReq[0] = 30;
        // Slot 0 is 30 for indices 0 to 8 and 10 to 12, 37 for 13 to 18 and 20 to 28, and 45 for
        // 30 to 38. Indices 9, 19, 29 and 39 get 50, so index 10 drops back to 30 right after
        // index 9.
        instance[3].starReq[0] = 30;   instance[4].starReq[0] = 30;     instance[5].starReq[0] = 30;
        instance[6].starReq[0] = 30;   instance[7].starReq[0] = 30;     instance[8].starReq[0] = 30; 
        instance[9].starReq[0] = 50;   instance[10].starReq[0] = 30;    instance[11].starReq[0] = 30; 
        instance[12].starReq[0] = 30;   instance[13].starReq[0] = 37;   instance[14].starReq[0] = 37;
        instance[15].starReq[0] = 37;   instance[16].starReq[0] = 37;   instance[17].starReq[0] = 37; 
        instance[18].starReq[0] = 37;   instance[19].starReq[0] = 50;   instance[20].starReq[0] = 37; 
        instance[21].starReq[0] = 37;   instance[22].starReq[0] = 37;   instance[23].starReq[0] = 37;
        instance[24].starReq[0] = 37;   instance[25].starReq[0] = 37;   instance[26].starReq[0] = 37; 
        instance[27].starReq[0] = 37;   instance[28].starReq[0] = 37;   instance[29].starReq[0] = 50;
        instance[30].starReq[0] = 45;   instance[31].starReq[0] = 45;   instance[32].starReq[0] = 45; 
        instance[33].starReq[0] = 45;   instance[34].starReq[0] = 45;   instance[35].starReq[0] = 45; 
        instance[36].starReq[0] = 45;   instance[37].starReq[0] = 45;   instance[38].starReq[0] = 45; 
        instance[39].starReq[0] = 50;
        //****Time Completion per scoreReq
        instance[0].starReq[1] = 12;  instance[1].starReq[1] = 12;   instance[2].starReq[1] = 12;
        // Slot 1 steps through 12, 15 and 18 in the same way, with index 28 already taking the 18
        // used from index 30 onward. The exceptions are index 9 with 50, index 19 with 25, and
        // indices 29 and 39 with 20.
        instance[3].starReq[1] = 12;  instance[4].starReq[1] = 12;   instance[5].starReq[1] = 12; 
        instance[6].starReq[1] = 12;  instance[7].starReq[1] = 12;   instance[8].starReq[1] = 12; 
        instance[9].starReq[1] = 50;  instance[10].starReq[1] = 12;  instance[11].starReq[1] = 12; 
        instance[12].starReq[1] = 12;  instance[13].starReq[1] = 15; instance[14].starReq[1] = 15;
        instance[15].starReq[1] = 15;  instance[16].starReq[1] = 15; instance[17].starReq[1] = 15; 
        instance[18].starReq[1] = 15;  instance[19].starReq[1] = 25; instance[20].starReq[1] = 15; 
        instance[21].starReq[1] = 15;  instance[22].starReq[1] = 15; instance[23].starReq[1] = 15; 
        instance[24].starReq[1] = 15;  instance[25].starReq[1] = 15; instance[26].starReq[1] = 15; 
        instance[27].starReq[1] = 15;  instance[28].starReq[1] = 18; instance[29].starReq[1] = 20;
        instance[30].starReq[1] = 18;  instance[31].starReq[1] = 18; instance[32].starReq[1] = 18; 
        instance[33].starReq[1] = 18;  instance[34].starReq[1] = 18; instance[35].starReq[1] = 18; 
        instance[36].starReq[1] = 18;  instance[37].starReq[1] = 18; instance[38].starReq[1] = 18; 
        instance[39].starReq[1] = 20;
        //************Timelimit Duration**************/
        instance[0].timeLimit = 120; instance[1].timeLimit = 120; instance[2].timeLimit = 120;
        // The time limit is 120 for indices 0 to 20, 150 for 21 to 27 and 180 for 28 to 39. For
        // example, instance[21] ("District 22") is the first entry at 150.
        instance[3].timeLimit = 120; instance[4].timeLimit = 120; instance[5].timeLimit = 120;
        instance[6].timeLimit = 120; instance[7].timeLimit = 120; instance[8].timeLimit = 120;
        instance[9].timeLimit = 120; instance[10].timeLimit = 120; instance[11].timeLimit = 120;
        instance[12].timeLimit = 120; instance[13].timeLimit = 120; instance[14].timeLimit = 120;
        instance[15].timeLimit = 120; instance[16].timeLimit = 120; instance[17].timeLimit = 120;
        instance[18].timeLimit = 120; instance[19].timeLimit = 120; instance[20].timeLimit = 120;
        instance[21].timeLimit = 150; instance[22].timeLimit = 150; instance[23].timeLimit = 150;
        instance[24].timeLimit = 150; instance[25].timeLimit = 150; instance[26].timeLimit = 150;
        instance[27].timeLimit = 150; instance[28].timeLimit = 180; instance[29].timeLimit = 180;
        instance[30].timeLimit = 180; instance[31].timeLimit = 180; instance[32].timeLimit = 180;
        instance[33].timeLimit = 180; instance[34].timeLimit = 180; instance[35].timeLimit = 180;
        instance[36].timeLimit = 180; instance[37].timeLimit = 180; instance[38].timeLimit = 180;
        instance[39].timeLimit = 180; 
        //************Medal Target**************/
        instance[0].totalMedal = 25; 
        instance[1].totalMedal = 50; instance[2].totalMedal = 75; instance[3].totalMedal = 100; instance[4].totalMedal = 125; 
        instance[5].totalMedal = 150; instance[6].totalMedal = 175; instance[7].totalMedal = 200; instance[8].totalMedal = 225; 
        instance[9].totalMedal = 250; instance[10].totalMedal = 275; instance[11].totalMedal = 300; instance[12].totalMedal = 325; 
        instance[13].totalMedal = 350; instance[14].totalMedal = 375; instance[15].totalMedal = 400; instance[16].totalMedal = 425; 
        instance[17].totalMedal = 450; instance[18].totalMedal = 475; instance[19].totalMedal = 500;instance[20].totalMedal = 525;
        instance[21].totalMedal = 550; instance[22].totalMedal = 575; instance[23].totalMedal = 600; instance[24].totalMedal = 625; 
        instance[25].totalMedal = 650; instance[26].totalMedal = 675; instance[27].totalMedal = 700; instance[28].totalMedal = 725; 
        instance[29].totalMedal = 750; instance[30].totalMedal = 775; instance[31].totalMedal = 800; instance[32].totalMedal = 825; 
        instance[33].totalMedal = 850; instance[34].totalMedal = 875; instance[35].totalMedal = 900; instance[36].totalMedal = 925; 
        instance[37].totalMedal = 950; instance[38].totalMedal = 975; instance[39].totalMedal = 1000;
        //************Level Board Speed**************/
        instance[0].boardSpeed[0] = 1f;     instance[1].boardSpeed[0] = 1f;     instance[2].boardSpeed[0] = 1f;
        instance[3].boardSpeed[0] = 1f;     instance[4].boardSpeed[0] = 1f;     instance[5].boardSpeed[0] = 1.5f;
        instance[6].boardSpeed[0] = 1.5f;   instance[7].boardSpeed[0] = 1.5f;   instance[8].boardSpeed[0] = 1.5f;
        instance[9].boardSpeed[0] = 1.5f;   instance[10].boardSpeed[0] = 2f;    instance[11].boardSpeed[0] = 2f;
        instance[12].boardSpeed[0] = 2f;    instance[13].boardSpeed[0] = 2f;    instance[14].boardSpeed[0] = 2f;
        instance[15].boardSpeed[0] = 2.5f;  instance[16].boardSpeed[0] = 2.5f;  instance[17].boardSpeed[0] = 2.5f;
        instance[18].boardSpeed[0] = 2.5f;  instance[19].boardSpeed[0] = 2.5f;  instance[20].boardSpeed[0] = 2.5f;
        instance[21].boardSpeed[0] = 2.5f;  instance[22].boardSpeed[0] = 2.5f;  instance[23].boardSpeed[0] = 2.5f;
        instance[24].boardSpeed[0] = 2.5f;  instance[25].boardSpeed[0] = 2.5f;  instance[26].boardSpeed[0] = 2.5f;
        instance[27].boardSpeed[0] = 2.5f;  instance[28].boardSpeed[0] = 2.5f;  instance[29].boardSpeed[0] = 2.5f;
        instance[30].boardSpeed[0] = 2.5f;  instance[31].boardSpeed[0] = 2.5f;  instance[32].boardSpeed[0] = 2.5f;
        instance[33].boardSpeed[0] = 2.5f;  instance[34].boardSpeed[0] = 2.5f;  instance[35].boardSpeed[0] = 2.5f;
        instance[36].boardSpeed[0] = 2.5f;  instance[37].boardSpeed[0] = 2.5f;  instance[38].boardSpeed[0] = 2.5f;
        instance[39].boardSpeed[0] = 2.5f;
        
        // Slot 1 is 1 up to index 7, 1.5 from index 8, 2 from index 16 and 2.5 from index 20
        // onward.
        instance[0].boardSpeed[1] = 1f;     instance[1].boardSpeed[1] = 1f;     instance[2].boardSpeed[1] = 1f;
        instance[3].boardSpeed[1] = 1f;     instance[4].boardSpeed[1] = 1f;     instance[5].boardSpeed[1] = 1f;
        instance[6].boardSpeed[1] = 1f;     instance[7].boardSpeed[1] = 1f;     instance[8].boardSpeed[1] = 1.5f;
        instance[9].boardSpeed[1] = 1.5f;   instance[10].boardSpeed[1] = 1.5f;     instance[11].boardSpeed[1] = 1.5f;
        instance[12].boardSpeed[1] = 1.5f;    instance[13].boardSpeed[1] = 1.5f;    instance[14].boardSpeed[1] = 1.5f;
        instance[15].boardSpeed[1] = 1.5f;  instance[16].boardSpeed[1] = 2f;  instance[17].boardSpeed[1] = 2f;
        instance[18].boardSpeed[1] = 2f;  instance[19].boardSpeed[1] = 2f;  instance[20].boardSpeed[1] = 2.5f;
        instance[21].boardSpeed[1] = 2.5f;  instance[22].boardSpeed[1] = 2.5f;  instance[23].boardSpeed[1] = 2.5f;
        instance[24].boardSpeed[1] = 2.5f;  instance[25].boardSpeed[1] = 2.5f;  instance[26].boardSpeed[1] = 2.5f;
        instance[27].boardSpeed[1] = 2.5f;  instance[28].boardSpeed[1] = 2.5f;  instance[29].boardSpeed[1] = 2.5f;
        instance[30].boardSpeed[1] = 2.5f;  instance[31].boardSpeed[1] = 2.5f;  instance[32].boardSpeed[1] = 2.5f;
        instance[33].boardSpeed[1] = 2.5f;  instance[34].boardSpeed[1] = 2.5f;  instance[35].boardSpeed[1] = 2.5f;
        instance[36].boardSpeed[1] = 2.5f;  instance[37].boardSpeed[1] = 2.5f;  instance[38].boardSpeed[1] = 2.5f;
        instance[39].boardSpeed[1] = 2.5f;
        
        // Slot 2 is 1 up to index 6, 1.5 from index 7, 2 from index 13 and 2.5 from index 25. From
        // index 25 to 39, all three slots are 2.5.
        instance[0].boardSpeed[2] = 1f;     instance[1].boardSpeed[2] = 1f;     instance[2].boardSpeed[2] = 1f;
        instance[3].boardSpeed[2] = 1f;     instance[4].boardSpeed[2] = 1f;     instance[5].boardSpeed[2] = 1f;
        instance[6].boardSpeed[2] = 1f;     instance[7].boardSpeed[2] = 1.5f;     instance[8].boardSpeed[2] = 1.5f;
        instance[9].boardSpeed[2] = 1.5f;     instance[10].boardSpeed[2] = 1.5f;     instance[11].boardSpeed[2] = 1.5f;
        instance[12].boardSpeed[2] = 1.5f;    instance[13].boardSpeed[2] = 2f;    instance[14].boardSpeed[2] = 2f;
        instance[15].boardSpeed[2] = 2f;    instance[16].boardSpeed[2] = 2f;    instance[17].boardSpeed[2] = 2f;
        instance[18].boardSpeed[2] = 2f;    instance[19].boardSpeed[2] = 2f;    instance[20].boardSpeed[2] = 2f;
        instance[21].boardSpeed[2] = 2f;  instance[22].boardSpeed[2] = 2f;  instance[23].boardSpeed[2] = 2f;
        instance[24].boardSpeed[2] = 2f;  instance[25].boardSpeed[2] = 2.5f;  instance[26].boardSpeed[2] = 2.5f;
        instance[27].boardSpeed[2] = 2.5f;  instance[28].boardSpeed[2] = 2.5f;  instance[29].boardSpeed[2] = 2.5f;
        instance[30].boardSpeed[2] = 2.5f;  instance[31].boardSpeed[2] = 2.5f;  instance[32].boardSpeed[2] = 2.5f;
        instance[33].boardSpeed[2] = 2.5f;  instance[34].boardSpeed[2] = 2.5f;  instance[35].boardSpeed[2] = 2.5f;
        instance[36].boardSpeed[2] = 2.5f;  instance[37].boardSpeed[2] = 2.5f;  instance[38].boardSpeed[2] = 2.5f;
        instance[39].boardSpeed[2] = 2.5f;

        // targetGoal mostly rises from 100 at instance[0] to 4200 at instance[38]. instance[14]
        // and instance[16] get 1000, below the 1600 of instance[13], and indices 9, 19, 29 and 39
        // get 0.
        instance[0].targetGoal = 100; instance[1].targetGoal = 200; instance[2].targetGoal = 300; instance[3].targetGoal = 400;
        instance[4].targetGoal = 600; instance[5].targetGoal = 700;instance[6].targetGoal = 800; instance[7].targetGoal =900;
        instance[8].targetGoal = 1100; instance[9].targetGoal = 0; instance[10].targetGoal = 1200;instance[11].targetGoal = 1300;
        instance[12].targetGoal = 1400; instance[13].targetGoal = 1600; instance[14].targetGoal = 1000; instance[15].targetGoal = 1500;
        instance[16].targetGoal = 1000; instance[17].targetGoal = 1500; instance[18].targetGoal = 2000; instance[19].targetGoal = 0;
        instance[20].targetGoal = 2100; instance[21].targetGoal = 2200; instance[22].targetGoal = 2300; instance[23].targetGoal = 2500;
        instance[24].targetGoal = 2600; instance[25].targetGoal = 2700; instance[26].targetGoal = 2800; instance[27].targetGoal = 3000;
        instance[28].targetGoal= 3100; instance[29].targetGoal = 0; instance[30].targetGoal = 3200; instance[31].targetGoal = 3300;
        instance[32].targetGoal = 3500; instance[33].targetGoal = 3600; instance[34].targetGoal = 3700; instance[35].targetGoal = 3800;
        instance[36].targetGoal = 4000;
        instance[37].targetGoal = 4100; instance[38].targetGoal = 4200; instance[39].targetGoal = 0;
        // Indices 9 and 19, which also have targetGoal 0, are the only entries this method flags.
        // No line sets the flag to false for any index.
        instance[9].isbossLvl = true; instance[19].isbossLvl = true;
        //************Board Upgrade Price **************/
        instance[0].boostUpgradePrice[0] = 15;       instance[1].boostUpgradePrice[0] = 15;
        instance[2].boostUpgradePrice[0] = 25;       instance[3].boostUpgradePrice[0] = 50;
        instance[4].boostUpgradePrice[0] = 15;        instance[5].boostUpgradePrice[0] = 25;
        instance[6].boostUpgradePrice[0] = 50;        instance[7].boostUpgradePrice[0] = 15;
        instance[8].boostUpgradePrice[0] = 25;        instance[9].boostUpgradePrice[0] = 15;
        instance[10].boostUpgradePrice[0] = 50;        instance[11].boostUpgradePrice[0] = 25;
        instance[12].boostUpgradePrice[0] = 15;        instance[13].boostUpgradePrice[0] = 50;
        instance[14].boostUpgradePrice[0] = 25;        instance[15].boostUpgradePrice[0] = 15;
        instance[16].boostUpgradePrice[0] = 50;        instance[17].boostUpgradePrice[0] = 25;
        instance[18].boostUpgradePrice[0] = 50;        instance[19].boostUpgradePrice[0] = 15;

        // Slot 1 uses the same three prices in a different order, so slots 0 and 1 often differ
        // within a level. For example, instance[2] has 25 in slot 0 and 50 in slot 1.
        instance[0].boostUpgradePrice[1] = 15;       instance[1].boostUpgradePrice[1] = 15;
        instance[2].boostUpgradePrice[1] = 50;       instance[3].boostUpgradePrice[1] = 25;
        instance[4].boostUpgradePrice[1] = 15;        instance[5].boostUpgradePrice[1] = 50;
        instance[6].boostUpgradePrice[1] = 25;        instance[7].boostUpgradePrice[1] = 15;
        instance[8].boostUpgradePrice[1] = 50;        instance[9].boostUpgradePrice[1] = 15;
        instance[10].boostUpgradePrice[1] = 25;        instance[11].boostUpgradePrice[1] = 50;
        instance[12].boostUpgradePrice[1] = 15;        instance[13].boostUpgradePrice[1] = 25;
        instance[14].boostUpgradePrice[1] = 50;        instance[15].boostUpgradePrice[1] = 15;
        instance[16].boostUpgradePrice[1] = 25;        instance[17].boostUpgradePrice[1] = 50;
        instance[18].boostUpgradePrice[1] = 25;        instance[19].boostUpgradePrice[1] = 15;

        // Slot 2 is 15 for all twenty entries written here.
        instance[0].boostUpgradePrice[2] = 15;       instance[1].boostUpgradePrice[2] = 15;
        instance[2].boostUpgradePrice[2] = 15;       instance[3].boostUpgradePrice[2] = 15;
        instance[4].boostUpgradePrice[2] = 15;        instance[5].boostUpgradePrice[2] = 15;
        instance[6].boostUpgradePrice[2] = 15;        instance[7].boostUpgradePrice[2] = 15;
        instance[8].boostUpgradePrice[2] = 15;        instance[9].boostUpgradePrice[2] = 15;
        instance[10].boostUpgradePrice[2] = 15;        instance[11].boostUpgradePrice[2] = 15;
        instance[12].boostUpgradePrice[2] = 15;        instance[13].boostUpgradePrice[2] = 15;
        instance[14].boostUpgradePrice[2] = 15;        instance[15].boostUpgradePrice[2] = 15;
        instance[16].boostUpgradePrice[2] = 15;        instance[17].boostUpgradePrice[2] = 15;
        instance[18].boostUpgradePrice[2] = 15;        instance[19].boostUpgradePrice[2] = 15;

        //************Rockt Rock**************/        
        instance[0].rocktFallSpeed = 0; instance[1].rocktFallSpeed = 0f; instance[2].rocktFallSpeed = 0f;
        instance[3].rocktFallSpeed = 0; instance[4].rocktFallSpeed = 0f; instance[5].rocktFallSpeed = 0f;
        instance[6].rocktFallSpeed = 0; instance[7].rocktFallSpeed = 0f; instance[8].rocktFallSpeed = 0f;
        instance[9].rocktFallSpeed = 0; instance[10].rocktFallSpeed = 0f; instance[11].rocktFallSpeed = 0f;
        instance[12].rocktFallSpeed = 0; instance[13].rocktFallSpeed = 0f; instance[14].rocktFallSpeed = 0f;
        instance[15].rocktFallSpeed = 0; instance[16].rocktFallSpeed = 0.5f; instance[17].rocktFallSpeed = 1.5f;
        instance[18].rocktFallSpeed = 1f; instance[19].rocktFallSpeed = 0; instance[20].rocktFallSpeed = 1f;
        instance[21].rocktFallSpeed = 0; instance[22].rocktFallSpeed = 1f; instance[23].rocktFallSpeed = 0f;
        instance[24].rocktFallSpeed = 1; instance[25].rocktFallSpeed = 0f; instance[26].rocktFallSpeed = 2f;
        instance[27].rocktFallSpeed = 0; instance[28].rocktFallSpeed = 2f; instance[29].rocktFallSpeed = 2f;
        instance[30].rocktFallSpeed = 2; instance[31].rocktFallSpeed = 0f; instance[32].rocktFallSpeed = 2f;
        instance[33].rocktFallSpeed = 0; instance[34].rocktFallSpeed = 3f; instance[35].rocktFallSpeed = 3f;
        instance[36].rocktFallSpeed = 0; instance[37].rocktFallSpeed = 3f; instance[38].rocktFallSpeed = 0f;
        instance[39].rocktFallSpeed = 3; 

        // Among the nonzero entries, wave speed is 3 at instance[16], 1 at instance[17] and 2 at
        // instance[18]. From instance[20] on, it falls step by step from 2.5 to 1 at instance[39].
        instance[0].rocktWaveSpeed = 0; instance[1].rocktWaveSpeed = 0f; instance[2].rocktWaveSpeed = 0f;
        instance[3].rocktWaveSpeed = 0; instance[4].rocktWaveSpeed = 0f; instance[5].rocktWaveSpeed = 0f;
        instance[6].rocktWaveSpeed = 0; instance[7].rocktWaveSpeed = 0f; instance[8].rocktWaveSpeed = 0f;
        instance[9].rocktWaveSpeed = 0; instance[10].rocktWaveSpeed = 0f; instance[11].rocktWaveSpeed = 0f;
        instance[12].rocktWaveSpeed = 0; instance[13].rocktWaveSpeed = 0f; instance[14].rocktWaveSpeed = 0f;
        instance[15].rocktWaveSpeed = 0; instance[16].rocktWaveSpeed = 3f; instance[17].rocktWaveSpeed = 1f;
        instance[18].rocktWaveSpeed = 2f; instance[19].rocktWaveSpeed = 0; instance[20].rocktWaveSpeed = 2.5f;
        instance[21].rocktWaveSpeed = 0; instance[22].rocktWaveSpeed = 2.25f; instance[23].rocktWaveSpeed = 0f;
        instance[24].rocktWaveSpeed = 2.1f; instance[25].rocktWaveSpeed = 0f; instance[26].rocktWaveSpeed = 1.9f;
        instance[27].rocktWaveSpeed = 0; instance[28].rocktWaveSpeed = 1.85f; instance[29].rocktWaveSpeed = 1.75f;
        instance[30].rocktWaveSpeed = 1.7f; instance[31].rocktWaveSpeed = 0f; instance[32].rocktWaveSpeed = 1.6f;
        instance[33].rocktWaveSpeed = 0; instance[34].rocktWaveSpeed = 1.55f; instance[35].rocktWaveSpeed = 1.4f;
        instance[36].rocktWaveSpeed = 0; instance[37].rocktWaveSpeed = 1.2f; instance[38].rocktWaveSpeed = 0f;
        instance[39].rocktWaveSpeed = 1;

        // The counts per wave are 3, 6 and 4 for indices 16 to 18. From instance[20], they start
        // at 2 and rise to 6 at instance[37] and instance[39].
        instance[0].rocktPerWave = 0; instance[1].rocktPerWave = 0; instance[2].rocktPerWave = 0;
        instance[3].rocktPerWave = 0; instance[4].rocktPerWave = 0; instance[5].rocktPerWave = 0;
        instance[6].rocktPerWave = 0; instance[7].rocktPerWave = 0; instance[8].rocktPerWave = 0;
        instance[9].rocktPerWave = 0; instance[10].rocktPerWave = 0; instance[11].rocktPerWave = 0;
        instance[12].rocktPerWave = 0; instance[13].rocktPerWave = 0; instance[14].rocktPerWave = 0;
        instance[15].rocktPerWave = 0; instance[16].rocktPerWave = 3; instance[17].rocktPerWave = 6;
        instance[18].rocktPerWave = 4; instance[19].rocktPerWave = 0; instance[20].rocktPerWave = 2;
        instance[21].rocktPerWave = 0; instance[22].rocktPerWave = 2; instance[23].rocktPerWave = 0;
        instance[24].rocktPerWave = 3; instance[25].rocktPerWave = 0; instance[26].rocktPerWave = 3;
        instance[27].rocktPerWave = 0; instance[28].rocktPerWave = 4; instance[29].rocktPerWave = 4;
        instance[30].rocktPerWave = 4; instance[31].rocktPerWave = 0; instance[32].rocktPerWave = 4;
        instance[33].rocktPerWave = 0; instance[34].rocktPerWave = 5; instance[35].rocktPerWave = 5;
        instance[36].rocktPerWave = 0; instance[37].rocktPerWave = 6; instance[38].rocktPerWave = 0;
        instance[39].rocktPerWave = 6; 
        //************FadeIn**************/
        instance[0].fadeInFrequency = 0; instance[1].fadeInFrequency = 0f; instance[2].fadeInFrequency = 0f;
        instance[3].fadeInFrequency = 0; instance[4].fadeInFrequency = 0f; instance[5].fadeInFrequency = 0f;
        instance[6].fadeInFrequency = 0; instance[7].fadeInFrequency = 0f; instance[8].fadeInFrequency = 0f;
        instance[9].fadeInFrequency = 0; instance[10].fadeInFrequency = 0f; instance[11].fadeInFrequency = 0f;
        instance[12].fadeInFrequency = 0; instance[13].fadeInFrequency = 0f; instance[14].fadeInFrequency = 25f;
        instance[15].fadeInFrequency = 45f; instance[16].fadeInFrequency = 0f; instance[17].fadeInFrequency = 0f;
        instance[18].fadeInFrequency = 45; instance[19].fadeInFrequency = 0f; instance[20].fadeInFrequency = 0;
        instance[21].fadeInFrequency = 40; instance[22].fadeInFrequency = 0f; instance[23].fadeInFrequency = 45f;
        instance[24].fadeInFrequency = 45; instance[25].fadeInFrequency = 45f; instance[26].fadeInFrequency = 0;
        instance[27].fadeInFrequency = 50; instance[28].fadeInFrequency = 0f; instance[29].fadeInFrequency = 0f;
        instance[30].fadeInFrequency = 0; instance[31].fadeInFrequency = 55f; instance[32].fadeInFrequency = 0f;
        instance[33].fadeInFrequency = 58; instance[34].fadeInFrequency = 60f; instance[35].fadeInFrequency = 0f;
        instance[36].fadeInFrequency = 40; instance[37].fadeInFrequency = 0f; instance[38].fadeInFrequency = 50f;
        instance[39].fadeInFrequency = 55; 

        // Nonzero board counts run from 2 at instance[14] to 7 at indices 36, 38 and 39, except
        // instance[34], which gets 60.
        instance[0].totalFadeInBoards = 0; instance[1].totalFadeInBoards = 0; instance[2].totalFadeInBoards = 0;
        instance[3].totalFadeInBoards = 0; instance[4].totalFadeInBoards = 0; instance[5].totalFadeInBoards = 0;
        instance[6].totalFadeInBoards = 0; instance[7].totalFadeInBoards = 0; instance[8].totalFadeInBoards = 0;
        instance[9].totalFadeInBoards = 0; instance[10].totalFadeInBoards = 0; instance[11].totalFadeInBoards = 0;
        instance[12].totalFadeInBoards = 0; instance[13].totalFadeInBoards = 0; instance[14].totalFadeInBoards = 2;
        instance[15].totalFadeInBoards = 6; instance[16].totalFadeInBoards = 0; instance[17].totalFadeInBoards = 0;
        instance[18].totalFadeInBoards = 6; instance[19].totalFadeInBoards = 0; instance[20].totalFadeInBoards = 0;
        instance[21].totalFadeInBoards = 4; instance[22].totalFadeInBoards = 0; instance[23].totalFadeInBoards = 5;
        instance[24].totalFadeInBoards = 5; instance[25].totalFadeInBoards = 5; instance[26].totalFadeInBoards = 0;
        instance[27].totalFadeInBoards = 5; instance[28].totalFadeInBoards = 0; instance[29].totalFadeInBoards = 0;
        instance[30].totalFadeInBoards = 0; instance[31].totalFadeInBoards = 6; instance[32].totalFadeInBoards = 0;
        instance[33].totalFadeInBoards = 6; instance[34].totalFadeInBoards = 60; instance[35].totalFadeInBoards = 0;
        instance[36].totalFadeInBoards = 7; instance[37].totalFadeInBoards = 0; instance[38].totalFadeInBoards = 7;
        instance[39].totalFadeInBoards = 7; 
	}
	
}
