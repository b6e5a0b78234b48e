/*
 * Supplies a fixed table of named itineraries, each an array of integer ids, chosen by a channel
 * string. The constructor builds all twelve dictionaries first and only then checks the channel,
 * so a bad channel still builds them before throwing. GetSuggestedItineraries maps the stored
 * channel to one dictionary through an exact, case-sensitive match and returns an empty dictionary
 * for any other value. FilterRetriever uses the result for ITIN filters, turning each key into an
 * option name and joining its array with commas into the option value.
 */
using System.Collections.Generic;
using System;

namespace BelleRio.Mobile.Shared
{
	public class StaticSuggestedItinerariesRetriever : IRetrieveSuggestedItineraries
	{
		/// <summary>
		/// Set once after validation; it is the only input GetSuggestedItineraries uses to choose a
		/// table, and it is never null or empty.
		/// </summary>
		private readonly string _channel;

		/// <summary>
		/// Each of these twelve fields holds one channel's table and is assigned only in the
		/// constructor. GetSuggestedItineraries hands out the stored instance itself, so changes a
		/// caller makes to it show up in later calls on the same retriever.
		/// </summary>
		private Dictionary<string, int[]> _brightonSI;
		private Dictionary<string, int[]> _cheshireSI;
		private Dictionary<string, int[]> _dorsetSI;
		private Dictionary<string, int[]> _windsorSI;
		private Dictionary<string, int[]> _engrivSI;
		private Dictionary<string, int[]> _newcastleSI;
		private Dictionary<string, int[]> _outerHebSI;
		private Dictionary<string, int[]> _bournemouthSI;
		private Dictionary<string, int[]> _newquaySI;
		private Dictionary<string, int[]> _nottsSI;
		private Dictionary<string, int[]> _iowSI;
		private Dictionary<string, int[]> _cotswoldsSI;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="channel">The channel</param>
		public StaticSuggestedItinerariesRetriever(string channel)
		{
			// Six itineraries, returned for "iPBrighton". Keys use the default case-sensitive
			// comparer, so "24 hours" and "48 Hours" must be matched exactly as written; a
			// repeated key in any of these initializers would throw ArgumentException when the
			// constructor runs.
			_brightonSI = new Dictionary<string, int[]> {
					{ "24 hours", new int[]{ 749441, 52803, 56333, 339401, 748241, 54963, 748681, 347641, 487471, 545861 } },
					{ "48 Hours", new int[]{ 749511, 52803, 56333, 340511, 748231, 748241, 393371, 349461, 54963, 748681, 337261, 348001, 341711 } },
					{ "72 Hours", new int[]{ 749521, 52803, 56333, 338481, 340511, 748231, 748241, 347641, 43013, 60603, 60963, 54963, 343211, 337491, 346691, 339401, 348001 } },
					{ "Family", new int[]{ 763181, 43013, 60603, 60963, 52803, 55493, 56353, 52793, 54963, 339401, 337301, 455651 } },
					{ "Gay & Lesbian", new int[]{ 796231, 749601, 628201, 17933, 52803, 56333, 536261, 338531, 748241, 339401, 343321, 790521, 346891, 627781, 341711 } },
					{ "Green", new int[]{ 796181, 10063, 345061, 338831, 748241, 749311, 337691, 471491, 481491, 393411, 60963, 337261, 339401 } }
			};

			// Six itineraries for "DISCHESH"; the arrays range from four entries ("Industrial
			// Heritage", "Natural History") to seven.
			_cheshireSI = new Dictionary<string, int[]> {
					{ "Historic Chester hours", new int[]{ 176781, 2631, 44901, 43251, 20601, 104211, 30061 } },
					{ "Cheshire's Peak District", new int[]{ 176791, 33591, 28031, 35741, 141211, 33731, 53091 } },
					{ "Family Fun Warrington", new int[]{ 176801, 29411, 29941, 32281, 28921, 33181, 28871 } },
					{ "Industrial Heritage", new int[]{ 176811, 29531, 29981, 31991 } },
					{ "Natural History", new int[]{ 176821, 30061, 31741, 41771 } },
					{ "Family Fun Delamere", new int[]{ 176831, 32501, 41101, 29231, 29531, 29971, 29501 } }
			};

			// Eight itineraries for "VisitDorsetiPhone"; one id may appear in several itineraries,
			// as 130423 does in "Castles & Abbeys" and "Literary Dorset".
			_dorsetSI = new Dictionary<string, int[]> {
					{ "Ancient Sites & Landmarks", new int[]{ 361543, 133633, 133383, 130993, 133623, 1244393, 133643, 1296343, 133503 } },
					{ "Castles & Abbeys", new int[]{ 130423, 129873, 129723, 130213, 130523, 155493, 130183 } },
					{ "Dorset Military Trail", new int[]{ 138563, 137213, 130103, 136333, 138733 } },
					{ "Literary Dorset", new int[]{ 128653, 131593, 130423, 1124153, 137313, 139643, 1123973 } },
					{ "Jewels of the Jurassic Coast", new int[]{ 1262763, 807263, 1123863, 1124153, 1296663, 1124243, 1306903, 1306933 } },
					{ "Coast & Countryside", new int[]{ 140153, 140203, 136493, 140073, 807263, 1262763, 136623, 1145713, 1152973, 1153033, 1153053, 1170603 } },
					{ "Wet Weather Ideas", new int[]{ 1276723, 1239833, 138733, 139443, 139643, 142453, 818833, 1116933 } },
					{ "Dorset on a Budget", new int[]{ 137553, 361543, 130253, 131723, 136763, 137813, 129873, 136333, 136623, 137663, 580343, 814183, 1315053 } }
			};

			// Six itineraries for "WINDAND". Arrays are not checked for repeats: "5-day Family
			// Windsor Itinerary" lists 43213 twice, so the comma-joined value built from it holds
			// that id twice.
			_windsorSI = new Dictionary<string, int[]> {
					{ "1-day Classic Windsor Itinerary", new int[]{ 43983, 264371, 43213, 423171, 281281, 348811 } },
					{ "2-day Classic Windsor Itinerary", new int[]{ 43983, 264371, 43213, 423171, 281281, 348811, 270421, 276241, 57063, 45153, 264351 } },
					{ "5-day Classic Windsor Itinerary", new int[]{ 43983, 264371, 281281, 276241, 57063, 45153 } },
					{ "1-day Family Windsor Itinerary", new int[]{ 43983, 43213, 264371, 423171 } },
					{ "2-day Family Windsor Itinerary", new int[]{ 43983, 43213, 423171, 281291, 61733, 270421 } },
					{ "5-day Family Windsor Itinerary", new int[]{ 270421, 43983, 43213, 423171, 281291, 61733, 197211, 43213, 49981, 900531, 41863, 276241, 49801, 316981, 264351 } }
			};

			// Seven itineraries for "ERTCDroid", the longest being "Fab Family Fun" with 31
			// entries.
			_engrivSI = new Dictionary<string, int[]> {
				{ "Rainy Days", new int[]{ 730013, 1324463, 136853, 204893, 451363, 1092973, 1292273, 1310523, 451203, 818203, 1314793, 684833, 137683, 1243623, 1205523, 1292453, 140003, 141773, 1199593, 1274903 } },
				{ "Free Days Out", new int[]{ 204893, 227603, 1293893, 230593, 245663, 214293, 134773, 335383, 1277893, 1291663, 1291693, 1276973, 218313, 140183, 1277753, 1292453, 1306393, 1277853, 1292223, 1292393, 127783, 181803, 404323 } },
				{ "Riviera Heritage", new int[]{ 245663, 214293, 1292273, 413993, 1292363, 1292393, 1255113, 1291663, 1291693, 140183, 1291443, 1292393, 1205523, 1350143, 141283, 137683, 140003, 1294283, 413793, 136853 } },
				{ "Riviera Nights", new int[]{ 1279543, 1292363, 684833, 1199353, 730013, 451363, 451203, 1301863, 1310523, 1279603, 1279503, 1279523, 1279473, 340423, 753063, 1200493 } },
				{ "Riviera Food & Drink Trail", new int[]{ 218313, 752223, 1291373, 1349983, 1348763, 1350053 } },
				{ "Fab Family Fun", new int[]{ 245663, 413993, 1292363, 1292393, 140183, 141283, 137683, 140003, 142123, 413793, 136853, 204893, 227603, 1293893, 230593, 134773, 218313, 140183, 1277753, 1292453, 1306393, 127783, 181803, 404323, 1092973, 126063, 1299953, 141773, 126333, 141483, 141283 } },
				{ "Geopark Discovery", new int[]{ 245663, 140003, 204893, 1293893, 218313, 1306393, 1292453 } }
			};

			// Three itineraries for "AndroidNGI", with 13, 9 and 6 entries.
			_newcastleSI = new Dictionary<string, int[]> {
					{ "24 hours in NewcastleGateshead", new int[]{ 23821, 24181, 128791, 25111, 24831, 137791, 25061, 548671, 26611, 122481, 26491, 23031, 481081 } },
					{ "Family Fun in NewcastleGateshead", new int[]{ 25111, 24831, 137791, 25061, 274294, 604911, 23031, 481081, 26801 } },
					{ "Shopping In NewcastleGateshead", new int[]{ 26611, 122481, 121101, 433811, 364441, 538981 } }
			};

			// Four itineraries for "OHIPHONE"; "Walks" is the largest at 32 entries.
			_outerHebSI = new Dictionary<string, int[]> {
					{ "Bonnie Prince Charlie Trail", new int[]{ 545091, 538071, 541941, 541921, 541901, 541841, 541891, 542161, 541811, 541801, 541791, 541821, 541831, 541871, 541861, 541881, 541911, 538081, 538351, 542171, 542181 } },
					{ "Peter May - The Lewis Trilogy", new int[]{ 546121, 544751, 544961, 545031, 543581, 544771, 544421, 544971, 544991, 544701, 545011, 545191, 543591, 544691, 544761, 545001, 544711, 543561 } },
					{ "Walks", new int[]{ 546131, 521911, 540961, 536731, 542701, 529871, 521311, 532351, 521951, 540951, 521171, 534251, 540921, 541071, 532841, 527511, 529991, 521381, 543551, 520931, 541061, 521941, 521671, 540971, 521931, 521321, 521661, 521181, 521161, 521961, 526801, 521191 } },
					{ "Cycle Routes", new int[]{ 546141, 531331, 531351, 531361, 531371, 531381, 531441, 531461, 531471, 529871, 528341, 546151, 524701, 542711, 538791, 532281, 532901 } }
			};

			// Eleven itineraries for "iPBournemouth", split into numbered days, each day being its
			// own key and so its own ITIN option; "Family Fun Explore - Day 2" lists 1229533 three
			// times.
			_bournemouthSI = new Dictionary<string, int[]> {
					{ "Family Fun Explore - Day 1", new int[]{ 956923, 1242543, 1242553, 896863, 874233, 126323, 895563, 1242413, 1157353, 842993, 1238333, 155773 } },
					{ "Family Fun Explore - Day 2", new int[]{ 1229533, 1239083, 1145013, 1239343, 1229533, 1126443, 129723, 1037573, 1229533, 836373, 898423 } },
					{ "Family Fun Explore - Day 3", new int[]{ 890863, 878913, 1028693, 836533 } },
					{ "Family Fun - Day 1", new int[]{ 1200563, 126113, 839953 } },
					{ "Family Fun - Day 2", new int[]{ 1037213, 909303, 874483 } },
					{ "History & Heritage - Day 1", new int[]{ 1239383, 1031763, 1237803, 1239403, 836423 } },
					{ "History & Heritage - Day 2", new int[]{ 1036483, 879043, 876183 } },
					{ "Just the two of us - Day 1", new int[]{ 836403, 1242373, 1239053, 1103343, 840053, 1163023, 1238433, 1054123, 1238353, 1237263 } },
					{ "Just the two of us - Day 2", new int[]{ 1106033, 836073, 1085613, 1216783, 1242523, 818833 } },
					{ "Kids in Charge - Day 1", new int[]{ 1145023, 1239523, 839443, 139603, 836503, 879813 } },
					{ "Kids in Charge - Day 2", new int[]{ 1011883, 839453, 890793, 877623, 1239453 } }
			};

			// Eight itineraries for "NQYiPhone"; "Walks" holds the same four values as the first
			// four of "Coast and Countryside".
			_newquaySI = new Dictionary<string, int[]> {
					{ "Brolly Fine Days", new int[]{ 1478743, 125893, 1399313, 1456153, 140793, 152593, 1234773, 138303, 1278823, 1467203, 131973, 1321943 } },
					{ "Beaches and Boats", new int[]{ 1385983, 470203, 467933, 471553, 472393, 472623, 473643, 470103, 1530453, 473923, 474423, 474773, 1373533, 473643, 1363473, 470103, 1075303 } },
					{ "Coast and Countryside", new int[]{ 1385913, 1541423, 1385963, 1541373, 486563, 153213, 452303, 487573, 1533223, 485973, 1530453, 131973 } },
					{ "Tempting Tastebuds", new int[]{ 628743, 1401653, 1400563, 629153, 1217773, 1460043, 1005663, 629163, 1404513, 619443, 1398803, 1398923, 1398913, 629143, 1043613, 1338243 } },
					{ "Pump up the action!", new int[]{ 446233, 450693, 1198853, 628713, 1371213, 1404063, 1242513, 1075293, 609973, 1416073, 916913 } },
					{ "Family Days Out", new int[]{ 1478743, 125893, 602743, 1399313, 1456153, 140793, 152593, 1465163, 1384933, 142013, 141263, 138303, 1363473, 126183, 1278823, 620373, 131973, 1321943 } },
					{ "Discovery Days", new int[]{ 1456153, 140793, 1075303, 138303, 1363473, 452303, 1530453, 131973, 1321943 } },
					{ "Walks", new int[]{ 1385913, 1541423, 1385963, 1541373 } }
			};

			// Five itineraries for "ENiPho"; "Robin Hood" has 11 entries.
			_nottsSI = new Dictionary<string, int[]> {
					{ "Robin Hood", new int[]{ 357581, 356131, 454981, 351791, 355911, 356481, 454151, 354331, 355601, 353541, 454221 } },
					{ "The Dukeries", new int[]{ 351421, 454431, 454621, 353541, 351651, 468091, 355911 } },
					{ "Local Produce", new int[]{ 452501, 489491, 452461, 451831, 449951, 451811, 451691, 475541, 454511, 450231, 356871, 454621, 454431 } },
					{ "Arts and Culture", new int[]{ 356891, 488871, 357581, 354781, 488891, 357571, 478181, 478201, 488851, 452561, 356191, 488571, 351651, 351421 } },
					{ "Nottingham Shopping", new int[]{ 450901, 473651, 473481, 450701, 451161, 450841, 450731, 451211 } }
			};

			// Two itineraries for "IOWIPHONE", with 18 and 7 entries.
			_iowSI = new Dictionary<string, int[]> {
					{ "All Year Round Attractions", new int[]{ 1112161, 142751, 140581, 147051, 138691, 155641, 911291, 209031, 155651, 149311, 145011, 145521, 143561, 186661, 152351, 155601, 1087511, 147921 } },
					{ "Dinosaur Island App Trail", new int[]{ 1080311, 982861, 982891, 982921, 982941, 982951, 982961 } }
			};

			// Four itineraries for "CotsAppiPh"; "Vintage North - Va Va Vintage", at 47 entries,
			// is the longest array in the class.
			_cotswoldsSI = new Dictionary<string, int[]> {
					{ "Vintage North - Va Va Vintage", new int[]{ 1810083, 670723, 129023, 128753, 675283, 128283, 911653, 670613, 733253, 129213, 670523, 733283, 621703, 670923, 132163, 127813, 675723, 675763, 132173, 1798383, 879263, 413903, 670843, 129823, 547953, 137193, 685283, 670893, 135643, 129983, 138283, 138173, 133323, 675393, 1794773, 151673, 675043, 134823, 670103, 136733, 142083, 125873, 135223, 137093, 718073, 670753, 1351743 } },
					{ "Vintage East - Roman to Retro", new int[]{ 1810263, 674633, 1160113, 137223, 734233, 131533, 720323, 621853, 402363, 405323, 674473, 674313, 734113, 142313, 675313, 670023, 127113, 621633, 139543, 833933, 135293, 131003, 133403, 134083 } },
					{ "Vintage South - Contemporary Cotswolds", new int[]{ 1810353, 621633, 139543, 833933, 135293, 131003, 133403, 1800853, 847433, 670813, 140583, 137413, 405753, 405703, 132423, 404373, 1800833, 405993, 1800873, 131743, 405503, 1113713, 670903, 137623, 128873, 131143, 132833, 462443, 712383, 142313 } },
					{ "Vintage West - Retail Revival", new int[]{ 1810493, 675303, 134083, 670113, 136143, 153933, 395933, 133013, 388753, 141553, 395923, 694923, 395953, 1798403, 670673, 130593, 857013, 670773, 734263, 129443, 1800883, 137413, 670813, 140583, 1800903, 675323 } }
			};

			// Null and empty both raise ArgumentNullException; a whitespace-only channel passes
			// and later falls to the default branch, yielding an empty table.
			if (string.IsNullOrEmpty(channel))
				throw new ArgumentNullException("channel");

			// Stored only after every table is built; the tables do not depend on it, so each
			// instance holds the same twelve dictionaries.
			_channel = channel;
		}

		/// <summary>
		/// Get suggested itineraries.
		/// </summary>
		public Dictionary<string, int[]> GetSuggestedItineraries()
		{
			// Exact ordinal match against twelve channel strings; each case returns a different
			// field, and no two cases share a table.
			switch (_channel)
			{
				case "iPBrighton":
					return _brightonSI;
				case "DISCHESH":
					return _cheshireSI;
				case "VisitDorsetiPhone":
					return _dorsetSI;
				case "WINDAND":
					return _windsorSI;
				case "ERTCDroid":
					return _engrivSI;
				case "AndroidNGI":
					return _newcastleSI;
				case "OHIPHONE":
					return _outerHebSI;
				case "iPBournemouth":
					return _bournemouthSI;
				case "NQYiPhone":
					return _newquaySI;
				case "ENiPho":
					return _nottsSI;
				case "IOWIPHONE":
					return _iowSI;
				case "CotsAppiPh":
					return _cotswoldsSI;
				default:
					// A new empty dictionary on each call, so an ITIN filter in FilterRetriever
					// ends up with only its My Itinerary option.
					return new Dictionary<string, int[]>();
			}
		}
	}
}
