/*
 * Holds the game's fixed lookup tables (paint colors, ride and sticker names, per-car stat rows
 * and per-level rows) and small static helpers that read them. Rows are untyped ArrayLists read by
 * position. GetLevelDetails indexes a level row with the level enum, and getDefaultProperty
 * indexes a car row with the S.car enum, so the column order in each initializer must match its
 * enum. When no explicit index is passed, the helpers fall back on shared state in S: the selected
 * car, the world, the current level and the completed-level arrays. power and the two acceleration
 * helpers turn a power value into an engine figure and into two eight-entry integer arrays.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Every member is const or static, so nothing here depends on which instance of this component
/// exists.
/// </summary>
public class Variables : MonoBehaviour {
	/// <summary>
	/// power() adds 700 times its argument to minPower, and 700 is exactly maxPower minus minPower.
	/// An input of 0 gives 500, 1 gives 1200, and 0.5 gives 850.
	/// </summary>
	const float minPower = 500;
	const float maxPower = 1200;
	public static Color[] wheelColors = new Color[]{
		new Color(1,1,1), new Color(1f,0.1843137f,0.1843137f), new Color(0.09411765f,0.09411765f,0.09411765f), new Color(0.2117647f,0.5372549f,0.227451f), new Color(0.04705882f,0.4627451f,0.9411765f), Color.gray};
	public static Color[] brakeColors = new Color[]{new Color(1f,0.1843137f,0.1843137f), new Color(0.09411765f,0.09411765f,0.09411765f), new Color(1,1,1), 
		new Color(0.04705882f,0.4627451f,0.9411765f), Color.gray, new Color(0.2117647f,0.5372549f,0.227451f)};
	/// <summary>
	/// getCarColor uses a stored color number as an index into this six-entry array, so every
	/// carColor value kept in the car rows must stay between 0 and 5.
	/// </summary>
	public static Color[] carColors = new Color[]{new Color(1,0.1843137f,0.1843137f), new Color(0.9411765f,0.7686275f,0.04705882f),
		new Color(0.04705882f,0.4627451f,0.9411765f),  new Color(0.2117647f,0.5372549f,0.227451f), new Color(1,1,1), new Color(0.09411765f,0.09411765f,0.09411765f)};
	/// <summary>
	/// Five entries, and the first is zero.
	/// </summary>
	public static int[] bonusForReplay = new int[]{0, 1100, 1700, 2300, 3500};
	/// <summary>
	/// Holds 37 names, the same count as the rows in cars.
	/// </summary>
	public static string[] carNames = new string[]{"Ride#1", "Ride#2", "Ride#3", "Ride#4", "Ride#5", 
		"Ride#6", "Ride#7", "Ride#8", "Ride#9", "Ride#10", "Ride#11", "Ride#12", "Ride#13", "Ride#14", "Ride#15", 
		"Ride#16", "Ride#17", "Ride#18", "Ride#19", "Ride#20", "Ride#21", "Ride#22", "Ride#23", "Ride#24", "Ride#25", 
		"Ride#26", "Ride#27", "Ride#28", "Ride#29", "Ride#30", "Ride#31", "Ride#32", "Ride#33", "Ride#34", "Ride#35", 
		"Ride#36", "Ride#37"};
	/// <summary>
	/// currentSticker reads this table at the index S.selectedCar, so its positions line up with
	/// car indices, not with sticker names.
	/// </summary>
	static byte[] stickersOnEachCar = new byte[]{0, 2, 3, 5, 6, 7, 8, 10, 11, 12, 13, 15, 16, 17, 18, 20, 21, 22, 23, 25, 26, 27, 
		28, 29, 31, 32, 33, 34, 36, 37, 38, 39, 40, 41, 40};
	public static string[] stickerNames = new string[]{"FLAG THEM ALL", "POP OF COLOR", "WHITE WINGS", "BLUE BLOB", "CUP LEAGUE", 
		"FUNKY GRAFFITI", "ONE-EYED BLOB", "RAINBOW OWL", "BLURRED ART", "CHECKED!", "GREEN EYES", "SEPIA", "MUSHY GRAFFITI", 
		"THE TREE", "GANGSTA STYLE", "STYLISH GRAFFITI", "CRACKED", "SWIRLS OF BLACK", "HIP HOP STYLE", "SENTIMENTAL", 
		"COLD AS ICE", "CHAMPIONS", "STAY COOL", "SWIRLS OF BLUE", "CLASSICAL RACE", "HIP AND HOP", "FUCHSIA FUN ", "TUNE IT UP", 
		"FLAMING RAGE", "B AND W", "ABSTRACT ART", "THUNDER POWER", "SCREAMS", "PUNK ROCK", "THE BLUE RALLY", "RED MARK", 
	"CRAZY GRAFFITI", "HIPSTER MARK", "FINAL LAP", "MESSY GRAFFITI", "RACE FINALIST", "VINTAGE", "ARTSY", "RISE AND SHINE", 
		"PINKY SCREAMS", "FUNK DESIGN", "COOL KID", "BROW-EYED OWL", "GRAND PRIZE", "STREET ART"};

	/// <summary>
	/// Each row holds 18 boxed items in this order: the 1-based car number, a float, an int, six
	/// zeros, an int of 5, 6 or 7, five byte arrays (the first holds a value from 1 to 7 and the
	/// other four hold one zero byte each), an int from 0 to 5, and two zeros. Callers unbox these
	/// by exact type, so casting a float cell such as 1.28f to int throws InvalidCastException.
	/// Changing a literal's type therefore breaks every caller that reads that column.
	/// </summary>
	public static ArrayList[] cars = new ArrayList[37]{new ArrayList(){1, 1.28f, 24400, 0, 0, 0, 0, 0, 00, 5, new byte[]{1}, 
		new byte[1], new byte[1], new byte[1], new byte[1], 1, 0, 0},
		new ArrayList(){2, 1.33f, 25000, 
		0, 0, 0, 0, 0, 0, 5, new byte[]{2}, new byte[1], new byte[1], new byte[1], new byte[1], 0, 0, 0}, 
		new ArrayList(){3, 1.47f, 25400, 0, 0, 0, 0, 0, 
		0, 5, new byte[]{3}, new byte[1], new byte[1], new byte[1], new byte[1], 2, 0, 0}, 
		new ArrayList(){4, 1.7f, 26000, 0,
		0, 0, 0, 0, 0, 5, new byte[]{4}, new byte[1], new byte[1], new byte[1], new byte[1], 5, 0, 0}, 
		new ArrayList(){5, 1.94f, 37500, 0, 0, 0, 0, 0, 0, 5, new byte[]{5}, new byte[1], 
			new byte[1], new byte[1], new byte[1], 5, 0, 0}, 
		new ArrayList(){6, 2.17f, 39000, 0, 0, 0, 0, 0, 0, 5, new byte[]{6}, new byte[1], new byte[1], new byte[1], new byte[1], 2, 0, 0}, 
		new ArrayList(){7, 2.40f, 41000, 0, 0, 0, 0, 0, 0, 5, new byte[]{7}, new byte[1], new byte[1], new byte[1], new byte[1], 
		0, 0, 0},
		new ArrayList(){8, 2.64f, 43000, 0, 0, 0, 0, 0, 0, 5, new byte[]{1}, new byte[1],
		new byte[1], new byte[1], new byte[1], 1, 0, 0},
		new ArrayList(){9, 2.87f, 55000, 0, 0, 0, 0, 0, 00, 6, new byte[]{2}, new byte[1], new byte[1], new byte[1], new byte[1], 2, 0, 0}, 
		new ArrayList(){10, 3.11f, 55500, 0, 0, 0, 0, 0, 0, 6, new byte[]{3}, 
			new byte[1], new byte[1], new byte[1], new byte[1], 4, 0, 0}, 
		new ArrayList(){11, 3.34f, 56000, 0, 0, 0, 0, 0, 0, 6, new byte[]{4}, new byte[1], 
			new byte[1], new byte[1], new byte[1], 4, 0, 0}, 
		new ArrayList(){12, 3.58f, 56500, 0, 0, 0, 0, 0, 0, 6, new byte[]{5}, new byte[1],
		 new byte[1], new byte[1], new byte[1], 1, 0, 0},
		new ArrayList(){13, 3.81f, 70000, 0, 0, 0, 0, 0, 0, 6, new byte[]{6}, new byte[1], new byte[1], 
			new byte[1], new byte[1], 0, 0, 0}, 
		new ArrayList(){14, 4.04f, 71000, 0, 0, 0, 0, 0, 0, 6, new byte[]{7}, new byte[1], new byte[1], 
			new byte[1], new byte[1], 1, 0, 0}, 
		new ArrayList(){15, 4.28f, 72000, 
		0, 0, 0, 0, 0, 0, 6, new byte[]{1}, new byte[1], new byte[1], new byte[1], 
			new byte[1], 2, 0, 0}, 
		new ArrayList(){16, 4.51f, 73000, 0, 0, 0, 0, 0, 0, 6, new byte[]{2}, new byte[1], new byte[1], 
			new byte[1], new byte[1], 2, 0, 0}, 
		new ArrayList(){17, 4.75f, 112000, 0, 0,
		 0, 0, 0, 0, 6, new byte[]{3}, new byte[1], new byte[1], new byte[1], new byte[1], 5, 0, 0}, 
		new ArrayList(){18, 4.98f, 113000, 0, 0, 0, 0, 0, 0, 6, new byte[]{4}, new byte[1], new byte[1], 
			new byte[1], new byte[1], 5, 0, 0}, 
		new ArrayList(){19, 5.21f, 114000, 0, 0, 0, 0, 0, 0, 6, new byte[]{5}, new byte[1], new byte[1], 
			new byte[1], new byte[1], 0, 0, 0}, 
		new ArrayList(){20, 5.45f, 115000, 0, 0, 0, 0, 0, 0, 6, new byte[]{6}, 
			new byte[1], new byte[1], new byte[1], new byte[1], 1, 0, 0}, 
		new ArrayList(){21, 5.68f, 170000, 0, 0, 0, 0, 0, 0, 6, new byte[]{7}, new byte[1], new byte[1], 
			new byte[1], new byte[1], 2, 0, 0}, 
		new ArrayList(){22, 5.92f, 202000, 0, 0, 0, 
		0, 0, 0, 6, new byte[]{1}, new byte[1], new byte[1], new byte[1], new byte[1], 2, 0, 0}, 

		new ArrayList(){23, 6.15f, 214000, 0, 0, 0, 0, 0, 0, 6, new byte[]{2}, new byte[1], new byte[1], 
			new byte[1], new byte[1], 0, 0, 0}, 
		new ArrayList(){24, 6.38f, 226000, 0, 0, 0, 0, 0, 0, 6, new byte[]{3},
		 new byte[1], new byte[1], new byte[1], new byte[1], 0, 0, 0}, 
		new ArrayList(){25, 6.62f, 245000, 0, 0, 0, 0, 0, 0, 7, new byte[]{4}, new byte[1], 
			new byte[1], new byte[1], new byte[1], 2, 0, 0}, 
		new ArrayList(){26, 6.85f, 257000, 0, 0, 0,
		 0, 0, 0, 7, new byte[]{5}, new byte[1], new byte[1], new byte[1], new byte[1], 1, 0, 0}, 
		new ArrayList(){27, 7.09f, 269000, 0, 0, 0, 0, 0, 0, 7, new byte[]{6}, 
			new byte[1], new byte[1], new byte[1], new byte[1], 5, 0, 0}, 
		new ArrayList(){28, 7.32f, 271000, 0, 0, 0, 0, 0, 0, 7, new byte[]{7}, new byte[1], new byte[1], 
			new byte[1], new byte[1], 2, 0, 0}, 
		new ArrayList(){29, 7.56f, 280000, 0, 0, 
		0, 0, 0, 0, 7, new byte[]{1}, new byte[1], new byte[1], 
			new byte[1], new byte[1], 0, 0, 0}, 
 		new ArrayList(){30, 7.79f, 292000, 0, 0, 0, 0, 0, 0, 7, new byte[]{2}, new byte[1], new byte[1], 
			new byte[1], new byte[1], 0, 0, 0}, 
		new ArrayList(){31, 8.02f, 305000, 0, 0, 0, 0, 0, 0, 7, new byte[]{3},
			new byte[1], new byte[1], new byte[1], new byte[1], 5, 0, 0},
		new ArrayList(){32, 8.26f, 318000, 0, 0, 0, 0, 0, 0, 7, new byte[]{4}, new byte[1], new byte[1], 
			new byte[1], new byte[1], 1, 0, 0}, 
		new ArrayList(){33, 8.49f, 320000, 0, 0, 0, 0, 0, 0, 7, new byte[]{5}, new byte[1], new byte[1], 
			new byte[1], new byte[1], 2, 0, 0}, 
		new ArrayList(){34, 8.73f, 335000, 0, 0, 0, 0, 0, 0, 7, new byte[]{6}, new byte[1], new byte[1], 
			new byte[1], new byte[1], 0, 0, 0}, 
		new ArrayList(){35, 8.96f, 340000, 0, 0, 0, 0, 0, 0, 7, new byte[]{7},
		 new byte[1], new byte[1], new byte[1], new byte[1], 0, 0, 0}, 
		new ArrayList(){36, 1.2f, 24490, 0, 0, 0, 0, 0, 0, 5, new byte[]{1}, new byte[1], 
			new byte[1], new byte[1], new byte[1], 4, 0, 0}, 
		new ArrayList(){37, 1f, 24490, 0, 0, 0, 0, 0, 0, 5, new byte[]{1}, new byte[1], new byte[1], new byte[1], new byte[1], 4, 0, 0}};
	/// <summary>
	/// Each member's numeric value, 0 to 6, is the column GetLevelDetails reads from a levels row,
	/// so reordering this enum shifts every lookup.
	/// </summary>
	public enum level{levelNumber, power, world, prize, car, opponentName, crew};

	/// <summary>
	/// The world column groups the rows: 0 to 13 are world 1, 14 to 35 are world 2, 36 to 59 are
	/// world 3, and row 60 is world 1 again. GetLevelDetails relies on this stacking when it builds
	/// a global index from per-world lengths.
	/// </summary>
	public static ArrayList[] levels = new ArrayList[61]{new ArrayList{0, 1.0111111f, 1, 1200, 1, "UNDERGROUND", "MUMBAI"}, 
	new ArrayList{1, 1.1462069f, 1, 1300, 2, "BALDEV", "GANGES GANG"}, 
	new ArrayList{2, 1.2824138f, 1, 1600, 3, "FAIZ", "GANGES GANG"}, 
	new ArrayList{3, 1.4186207f, 1, 1800, 4, "IMAN", "GANGES GANG"}, 
	new ArrayList{4, 1.554828f, 1, 1900, 5, "KUDI", "GANGES GANG"}, 
	new ArrayList{5, 1.6910344f, 1, 2200, 6, "MADUR", "GANGES GANG"}, 
	new ArrayList{6, 1.8272414f, 1, 2300, 7, "ADIL", "GANGES GANG"}, 
	new ArrayList{7, 1.9634483f, 1, 2600, 8, "SUM LI", "GANGES GANG"}, 
	new ArrayList{8, 2.0996554f, 1, 2700, 9, "FADIM", "GANGES GANG"}, 
	new ArrayList{9, 2.3558621f, 1, 3000, 5, "HAN ", "GANGES GANG"}, 
	new ArrayList{10, 2.4520688f, 1, 3200, 10, "SHIVA", "GANGES GANG"}, 
	new ArrayList{11, 1.8082759f, 1, 3300, 11, "ASHIM", "GANGES GANG"}, 
	new ArrayList{12, 2.7544827f, 1, 3600, 12, "BHARATA", "GANGES GANG"}, 
	new ArrayList{13, 2.900691f, 1, 3800, 13, "GANZORIG", "GANGES GANG"}, 
	new ArrayList{14, 2.9168966f, 2, 2400, 19, "UNDERGROUND", "LONDON"}, 
	new ArrayList{15, 3.6068966f, 2, 2600, 14, "GABE", "BROTHERHOOD"}, 
	new ArrayList{16, 3.9031034f, 2, 2800, 15, "SVEAT", "BROTHERHOOD"}, 
	new ArrayList{17, 4.10931f, 2, 3000, 16, "LUC", "BROTHERHOOD"}, 
	new ArrayList{18, 4.3055174f, 2, 3200, 17, "JASON", "BROTHERHOOD"}, 
	new ArrayList{19, 4.601724f, 2, 3400, 18, "ARON", "BROTHERHOOD"}, 
	new ArrayList{20, 4.8079314f, 2, 3600, 19, "PAUL", "BROTHERHOOD"}, 
	new ArrayList{21, 5.104138f, 2, 3800, 17, "MARCEL", "BROTHERHOOD"}, 
	new ArrayList{22, 5.150345f, 2, 4000, 12, "ION", "BROTHERHOOD"}, 
	new ArrayList{23, 5.2765520f, 2, 4200, 20, "ROCKY", "BROTHERHOOD"}, 
	new ArrayList{24, 5.1427593f, 2, 4400, 21, "SEBBA", "BROTHERHOOD"}, 
	new ArrayList{25, 5.278965f, 2, 4600, 22, "PETER", "BROTHERHOOD"}, 
	new ArrayList{26, 5.415173f, 2, 4800, 16, "RAOUL", "BROTHERHOOD"}, 
	new ArrayList{27, 5.551379f, 2, 5000, 17, "PIERRE", "BROTHERHOOD"}, 
	new ArrayList{28, 5.6875863f, 2, 5200, 15, "JOHN", "BROTHERHOOD"}, 
	new ArrayList{29, 5.823793f, 2, 5400, 10, "MARKUS", "BROTHERHOOD"}, 
	new ArrayList{30, 5.961111f, 2, 5600, 18, "RUPERT", "BROTHERHOOD"}, 
	new ArrayList{31, 5.9762073f, 2, 5800, 19, "RENEE", "BROTHERHOOD"}, 
	new ArrayList{32, 5.982414f, 2, 6000, 20, "JAMIE", "BROTHERHOOD"}, 
	new ArrayList{33, 5.408621f, 2, 6200, 23, "OLAF", "BROTHERHOOD"}, 
	new ArrayList{34, 6f, 2, 6400, 24, "MIGUEL", "BROTHERHOOD"}, 
	new ArrayList{35, 6.541035f, 2, 6600, 25, "FELICIANO", "BROTHERHOOD"}, 
	new ArrayList{36, 5.896550f, 3, 8200, 19, "UNDERGROUND", "MIAMI"}, 
	new ArrayList{37, 5.957241f, 3, 8300, 15, "JOSE", "BEACH BOYS"}, 
	new ArrayList{38, 5.993448f, 3, 8400, 12, "DICK", "BEACH BOYS"}, 
	new ArrayList{39, 6.0396552f, 3, 8600, 17, "BOB", "BEACH BOYS"}, 
	new ArrayList{40, 6.185862f, 3, 8900, 18, "JACK", "BEACH BOYS"}, 
	new ArrayList{41, 6.3220687f, 3, 9000, 19, "JOE", "BEACH BOYS"}, 
	new ArrayList{42, 6.458276f, 3, 9200, 20, "LENNY", "BEACH BOYS"}, 
	new ArrayList{43, 6.5944834f, 3, 9400, 21, "JAY K", "BEACH BOYS"}, 
	new ArrayList{44, 6.730691f, 3, 9500, 22, "ARMANDO", "BEACH BOYS"}, 
	new ArrayList{45, 6.8668966f, 3, 9800, 23, "MAX", "BEACH BOYS"}, 
	new ArrayList{46, 7.003104f, 3, 10100, 24, "BRUCE", "BEACH BOYS"}, 
	new ArrayList{47, 7.1393113f, 3, 10200, 25, "GOTH", "BEACH BOYS"}, 
	new ArrayList{48, 7.2755175f, 3, 10400, 26, "TOM", "BEACH BOYS"}, 
	new ArrayList{49, 7.411724f, 3, 10300, 19, "HANK", "BEACH BOYS"}, 
	new ArrayList{50, 7.5479313f, 3, 10800, 29, "BILLY", "BEACH BOYS"}, 
	new ArrayList{51, 7.684138f, 3, 11000, 27, "MATT", "BEACH BOYS"}, 
	new ArrayList{52, 7.8203454f, 3, 11100, 28, "VOID", "BEACH BOYS"}, 
	new ArrayList{53, 7.956552f, 3, 11400, 16, "LOMAN", "BEACH BOYS"}, 
	new ArrayList{54, 8.092759f, 3, 11600, 15, "TROY", "BEACH BOYS"}, 
	new ArrayList{55, 8.228966f, 3, 11800, 30, "VINCE", "BEACH BOYS"}, 
	new ArrayList{56, 8.365172f, 3, 12100, 31, "ADAM", "BEACH BOYS"}, 
	new ArrayList{57, 7.401379f, 3, 12200, 30, "BUGSY", "BEACH BOYS"}, 
	new ArrayList{58, 8.517587f, 3, 12300, 34, "RANDY", "BEACH BOYS"}, 
	new ArrayList{59, 9.393793f, 3, 12600, 35, "HESUS", "BEACH BOYS"}, 
	new ArrayList{60, 0.9f, 1, 1000, 35, "UNDERGROUND", "MUMBAI"}};

	/// <summary>
	/// Looks up the byte for the currently selected car; the value is not range-checked here.
	/// </summary>
	public static byte currentSticker(){
		return stickersOnEachCar[S.selectedCar];
	}

	/// <summary>
	/// Returns one boxed cell from a level row, and the caller casts it to the column's type. With
	/// the default of -1, the row comes from the player's current world and level in S. For the
	/// prize column, an already finished level can pay a quarter.
	/// </summary>
	public static object GetLevelDetails(level currentDetail, int currentLevel = -1){
		// A world's offset is the total length of the completed-level arrays of all earlier
		// worlds. For example, if S.levelsDone1 has 14 entries, world 2 with S.currentLevel 3
		// reads row 17.
		if (currentLevel == -1){
			currentLevel = 0;
			// World 1 adds no offset, world 2 adds the first world's length, and world 3 or higher
			// adds both lengths.
			if (S.worldNumber > 1){
				currentLevel += S.levelsDone1.Length;
			}
			if (S.worldNumber > 2){
				currentLevel += S.levelsDone2.Length;
			}
			currentLevel += S.currentLevel;
		}
		// The level enum is cast to int to pick the column. A row index outside 0 to 60 throws
		// here.
		object detail = levels[currentLevel][(int)currentDetail];
		if (currentDetail == Variables.level.prize){
			// While S.introPoint is 1 or less, the full prize is always returned.
			if (S.introPoint <= 1){
				return detail;
			}
			// The discount is decided from S.currentLevel and S.levelsDone, whichever row was
			// read. Level 0 of a world never gets it.
			if (S.currentLevel != 0 && S.levelsDone[S.currentLevel] == 1){
				// The cell holds a boxed int. Multiplying by 0.25f and truncating turns 3000 into
				// 750 and 1300 into 325.
				detail = (int)((int)detail * 0.25f);
			}
		}
		return detail;
	}

	/// <summary>
	/// Linear map with no clamping. The level rows hold values up to about 9.4, and 2.0 gives 1900,
	/// which is past maxPower.
	/// </summary>
	public static float power(float _power){
		return minPower + 700 * _power;
	}

	/// <summary>
	/// Returns the shared row object itself and not a copy, so anything written into the returned
	/// list changes the static cars table for every later reader.
	/// </summary>
	public static ArrayList stockCarProperties (int currentCar = -1){
		if (currentCar == -1){
			currentCar = S.selectedCar;
		}
		return cars[currentCar];
	}

	/// <summary>
	/// Scales a fixed eight-entry table by 0.9 + 0.1 × power and truncates each result toward zero.
	/// Power 1 leaves the table roughly unchanged. Power 2 gives a factor of 1.1, so 5 becomes 5.5
	/// and then 5, 3 becomes 3.3 and then 3, and the output stays {5,4,3,2,2,1,1,1}.
	/// </summary>
	public static int[] minAccelerations(float power){
		int[] accelerations = new int[8]{5, 4, 3, 2, 2, 1, 1, 1};
		float factor = 0.9f + power * 0.1f;
		for(int i = 0; i < 8; i++){
			float scaled = accelerations[i] * factor;
			// The int cast drops the fraction, so small factor changes often leave the entries
			// unchanged.
			accelerations[i] = (int)scaled;
		}
		return accelerations;
	}
	/// <summary>
	/// Uses the same factor and truncation as minAccelerations on a larger base table. Power 2
	/// turns 16 into 17.6 and then 17, and 5 into 5.5 and then 5, giving {17,8,7,6,5,4,3,2}.
	/// </summary>
	public static int[] maxAccelerations(float power){
		int[] accelerations = new int[8]{16, 8, 7, 6, 5, 4, 3, 2};
		float factor = 0.9f + power * 0.1f;
		for(int i = 0; i < 8; i++){
			float scaled = accelerations[i] * factor;
			accelerations[i] = (int)scaled;
		}
		return accelerations;
	}






	/// <summary>
	/// Reads one cell of a car's stock row using the S.car enum's numeric value as the column. It
	/// defaults to the selected car and returns the boxed cell for the caller to unbox.
	/// </summary>
	public static object getDefaultProperty(S.car currentProperty, int carNr = -1){
		if (carNr == -1){
			carNr = S.selectedCar;
		}
		return cars[carNr][(int)currentProperty];
	}
	/// <summary>
	/// Picks a color from carColors. When defaultColor is true, it uses the selected car's stock
	/// color and ignores currentColor. Otherwise, -1 means it uses the color currently stored in S,
	/// and any other value is used directly as the index.
	/// </summary>
	public static Color getCarColor(bool defaultColor, int currentColor = -1){
		if (defaultColor){
			// No car number is passed, so getDefaultProperty falls back to S.selectedCar. The
			// unboxing cast requires the stored cell to be a boxed int.
			currentColor = (int)getDefaultProperty(S.car.carColor);
		}else if (currentColor == -1){
			currentColor = (int)S.getCarProperty(S.car.carColor);
		}
		return Variables.carColors[currentColor];
	}
}
