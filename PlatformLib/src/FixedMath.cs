using System;

namespace PlatformLib
{
    /// <summary>
    /// Integer maths in which 1024 stands for 1.0 and angles run from 0 to about 6434 for a full
    /// turn.
    /// </summary>
    class FixedMath
    {
        /// <summary>
        /// This is seeded from the clock, so random values under 20 differ from run to run while
        /// the table ones repeat.
        /// </summary>
        System.Random diddyRandy = new System.Random();

        public FixedMath() {
            srand(10000000);
        }
        /// <summary>
        /// For int.MinValue the negation overflows and returns int.MinValue.
        /// </summary>
        public int abs(int value) {
            if (value < 0) {
                return -value;
            }
            return value;
        }
        public short abs(short value)
        {
            if (value < 0)
            {
                return (short)-value;
            }
            return value;
        }
        /// <summary>
        /// A byte is never negative, so this always returns the value unchanged.
        /// </summary>
        public byte abs(byte value)
        {
            if (value < 0)
            {
                return (byte)-value;
            }
            return value;
        }

        private int random_index;
        public int rand()
        {
            // Walks the 256-entry table, and masking with 0xff wraps the index. The same seed
            // always gives the same sequence.
            return random_table[random_index++ & 0xff];
        }
        public int random(int num)
        {
            if (num < 20) {
                return diddyRandy.Next(num);
            }
            // The table values are 0..255, so this gives 0..num-1. For example, with num = 100 and
            // a table value of 200, (200*100)>>8 = 78.
            return (rand() * num) >> 8;
        }
        public void srand(int seed) {
            random_index = seed & 0xff;
        }
        /// <summary>
        /// The result is scaled by 1024 and peaks at 1023.
        /// </summary>
        public int sin(int angle)
        {
            angle = angleToTableIndex(angle);
            return m_aSinValues[angle];
        }
        public int cos(int angle)
        {
            // Cosine is sine shifted a quarter turn, which is 1608 units.
            angle = angleToTableIndex(angle + 1608);
            return m_aSinValues[angle];
        }
        public int tan(int angle)
        {
            int x = sin(angle);
            int y = cos(angle);
            int t;
            // A cosine of 0 gives a saturated tangent, which is positive or negative according to
            // the sine.
            if (y == 0) {
                if (x > 0) {
                    t = Int32.MaxValue;
                } else {
                    t = Int32.MinValue;
                }
            } else {
                // The result is scaled by 1024. For example, at 45 degrees, 724*1024/724 gives
                // 1024.
                t = ((x * Platform.DEFAULTMATHSCALE) / y);
            }
            return t;
        }

        public int atan(int value)
        {

            // For |v| > 1 this uses atan(v) = pi/2 - atan(1/v), which keeps the series input
            // within [-1, 1], where it converges.
            if ((value) > Platform.DEFAULTMATHSCALE) {
                return 1608 - atan((Platform.DEFAULTMATHSCALE*Platform.DEFAULTMATHSCALE)/ value);
            } 
            if ((value) < -Platform.DEFAULTMATHSCALE) {
            // IF NEG ANGLE, RETURN NEG VALUE!
                return -1608 - atan((Platform.DEFAULTMATHSCALE*Platform.DEFAULTMATHSCALE) / value);
            }
		    // The polynomial is evaluated in 16.16 fixed point in long, so the products of the
		    // 65536-scaled terms do not overflow int. The result is scaled back to 1024.
		    long scale = 65536;// 1<<16;	// scale
		    long i1 = (value*scale)/Platform.DEFAULTMATHSCALE;    // v
		    long i2 = (i1*i1)/scale;          // v^2
		    long i3 = 1365; //0.0208350; //*v^11
		    i3 = (i3*i2)/scale;		// +*v^9
		    i3 = i3-5579;	//0.0851330;	// +*v^7
		    i3 = (i3*i2)/scale;		// +*v^5
		    i3 = i3+11805;	//0.180141;		// +*v^3
		    i3 = (i3*i2)/scale;		// +*v^1
		    i3 = i3-21646;	// 0.330299; *v^9
		    i3 = (i3*i2)/scale;		// +*v^7
		    i3 = i3+65527;	// 0.999866;	// +*v^5
		    i3 = (i3*i1)/scale;		// +*v^3
		    i3 = (i3*Platform.DEFAULTMATHSCALE)/scale;		// +*v^1
		    return (int)i3;
        }

        /// <summary>
        /// Finds a square root scaled by 1024 using 10 Newton steps. For example, 4096 (4.0) gives
        /// 2048 (2.0). Negative input does not converge to a useful value.
        /// </summary>
        public int sqrt(int value)
        {
            if (value == 0) {
                return 0;
            }

            long xValue = value;
            // Starts from the mean of value and 1.0, which stays positive for positive input, so
            // the division never meets zero.
            long xResult = (value + Platform.DEFAULTMATHSCALE) / 2;

            for (int i = 0; i < 10; i++) {
                xResult = (xResult + ((xValue * Platform.DEFAULTMATHSCALE) / xResult)) / 2;
            }

            return (int)xResult;
        }

        private static short[] random_table = { 
		    (short)254,	(short)242,	(short)125,	(short)21,	(short)82,
		    (short)2,	(short)133,	(short)83,	(short)51,	(short)195, 
		    (short)232,	(short)139,	(short)223,	(short)107,	(short)166, 
		    (short)196,	(short)156,	(short)14,	(short)235,	(short)66,
		    (short)59,	(short)87,	(short)72,	(short)109,	(short)37,
		    (short)11,	(short)216,	(short)236,	(short)185,	(short)79,
		    (short)100,	(short)120,	(short)90,	(short)119,	(short)194,
		    (short)39,	(short)237,	(short)7,	(short)137,	(short)78,
		    (short)8,	(short)255,	(short)13,	(short)20,	(short)101,
		    (short)26,	(short)240,	(short)81,	(short)27,	(short)35,
		    (short)182,	(short)138,	(short)187,	(short)188,	(short)160,
		    (short)5,	(short)233,	(short)73,	(short)71,	(short)201,
		    (short)92,	(short)226,	(short)74,	(short)164,	(short)150, 
		    (short)161,	(short)108,	(short)44,	(short)213,	(short)203, 
		    (short)230,	(short)69,	(short)38,	(short)172,	(short)80,    
		    (short)112,	(short)174,	(short)253,	(short)17,	(short)176,	
		    (short)53,	(short)238,	(short)30,	(short)9,	(short)215, 
		    (short)36,	(short)88,	(short)224,	(short)197,	(short)129, 
		    (short)168,	(short)96,	(short)121,	(short)124,	(short)178, 
		    (short)28,	(short)169,	(short)152,	(short)115,	(short)40,	
		    (short)55,	(short)103,	(short)141,	(short)151,	(short)228, 
		    (short)61,	(short)163,	(short)132,	(short)113,	(short)0,	
		    (short)177,	(short)208,	(short)158,	(short)128,	(short)91, 
		    (short)123,	(short)207,	(short)247,	(short)104,	(short)252, 
		    (short)43,	(short)147,	(short)222,	(short)162,	(short)63, 
		    (short)64,	(short)191,	(short)231,	(short)134,	(short)70, 
		    (short)146,	(short)135,	(short)22,	(short)157,	(short)23,	
		    (short)25,	(short)220,	(short)214,	(short)94,	(short)153,
		    (short)149,	(short)204,	(short)12,	(short)229,	(short)219, 
		    (short)84,	(short)31,	(short)239,	(short)211,	(short)62, 
		    (short)4,	(short)198,	(short)33,	(short)86,	(short)67, 
		    (short)190,	(short)250,	(short)227,	(short)95,	(short)248, 
		    (short)210,	(short)183,	(short)6,	(short)179,	(short)41, 
		    (short)89,	(short)130,	(short)85,	(short)110,	(short)199, 
		    (short)58,	(short)205,	(short)193,	(short)148,	(short)244, 
		    (short)140,	(short)15,	(short)117,	(short)145,	(short)47, 
		    (short)122,	(short)54,	(short)192,	(short)251,	(short)241,
		    (short)10,	(short)56,	(short)170,	(short)243,	(short)24, 
		    (short)175,	(short)111,	(short)93,	(short)75,	(short)50, 
		    (short)105,	(short)34,	(short)48,	(short)116,	(short)106, 
		    (short)155,	(short)29,	(short)144,	(short)206,	(short)65, 
		    (short)46,	(short)118,	(short)217,	(short)171,	(short)42, 
		    (short)19,	(short)3,	(short)181,	(short)49,	(short)127, 
		    (short)76,	(short)136,	(short)202,	(short)167,	(short)114, 
		    (short)77,	(short)212,	(short)186,	(short)159,	(short)16, 
		    (short)225,	(short)221,	(short)173,	(short)154,	(short)246, 
		    (short)60,	(short)52,	(short)234,	(short)97,	(short)45,	
		    (short)102,	(short)98,	(short)32,	(short)184,	(short)1,	
		    (short)245,	(short)142,	(short)131,	(short)189,	(short)68, 
		    (short)143,	(short)218,	(short)57,	(short)200,	(short)99, 
		    (short)18,	(short)249,	(short)126,	(short)165,	(short)180,	
		    (short)209
		    };

        /// <summary>
        /// One full sine cycle over 360 entries, scaled to a peak of 1023.
        /// </summary>
        private static short[] m_aSinValues = {
		    (short)0,	(short)17,	(short)35,	(short)53,	(short)71,	
		    (short)89,	(short)107,	(short)125,	(short)142,	(short)160, 
		    (short)178,	(short)195,	(short)213,	(short)230,	(short)248, 
		    (short)265,	(short)283,	(short)300,	(short)317,	(short)334,	
		    (short)351,	(short)367,	(short)384,	(short)401,	(short)417, 
		    (short)433,	(short)450,	(short)466,	(short)481,	(short)497, 
		    (short)513,	(short)528,	(short)543,	(short)559,	(short)574,
		    (short)588,	(short)603,	(short)617,	(short)631,	(short)645, 
		    (short)659,	(short)673,	(short)686,	(short)699,	(short)712,
		    (short)725,	(short)738,	(short)750,	(short)762,	(short)774, 
		    (short)786,	(short)797,	(short)808,	(short)819,	(short)830, 
		    (short)840,	(short)850,	(short)860,	(short)869,	(short)879,	
		    (short)888,	(short)897,	(short)905,	(short)913,	(short)921, 
		    (short)929,	(short)936,	(short)943,	(short)950,	(short)957,
		    (short)963,	(short)969,	(short)974,	(short)980,	(short)985, 
		    (short)990,	(short)994,	(short)998,	(short)1002,(short)1005,
		    (short)1009,(short)1012,(short)1014,(short)1016,(short)1018, 
		    (short)1020,(short)1021,(short)1022,(short)1023,(short)1023,
		    (short)1023,(short)1023,(short)1023,(short)1022,(short)1021, 
		    (short)1019,(short)1017,(short)1015,(short)1013,(short)1010, 
		    (short)1007,(short)1004,(short)1000,(short)996,	(short)992, 
		    (short)987,	(short)982,	(short)977,	(short)972,	(short)966, 
		    (short)960,	(short)953,	(short)947,	(short)940,	(short)933, 
		    (short)925,	(short)917,	(short)909,	(short)901,	(short)892, 
		    (short)883,	(short)874,	(short)865,	(short)855,	(short)845, 
		    (short)835,	(short)824,	(short)813,	(short)802,	(short)791, 
		    (short)780,	(short)768,	(short)756,	(short)744,	(short)731, 
		    (short)719,	(short)706,	(short)693,	(short)680,	(short)666, 
		    (short)652,	(short)638,	(short)624,	(short)610,	(short)596,	
		    (short)581,	(short)566,	(short)551,	(short)536,	(short)521,	
		    (short)505,	(short)489,	(short)474,	(short)458,	(short)441, 
		    (short)425,	(short)409,	(short)392,	(short)376,	(short)359,
		    (short)342,	(short)325,	(short)308,	(short)291,	(short)274, 
		    (short)257,	(short)239,	(short)222,	(short)204,	(short)187,	
		    (short)169,	(short)151,	(short)134,	(short)116,	(short)98,	
		    (short)80,	(short)62,	(short)44,	(short)26,	(short)8,	
		    (short)0,	(short)-26,	(short)-44,	(short)-62,	(short)-80,	
		    (short)-98,	(short)-116,(short)-134,(short)-151,(short)-169, 
		    (short)-187,(short)-204,(short)-222,(short)-239,(short)-257, 
		    (short)-274,(short)-291,(short)-308,(short)-325,(short)-342, 
		    (short)-359,(short)-376,(short)-392,(short)-409,(short)-425, 
		    (short)-441,(short)-458,(short)-474,(short)-489,(short)-505, 
		    (short)-521,(short)-536,(short)-551,(short)-566,(short)-581, 
		    (short)-596,(short)-610,(short)-624,(short)-638,(short)-652, 
		    (short)-666,(short)-680,(short)-693,(short)-706,(short)-719, 
		    (short)-731,(short)-744,(short)-756,(short)-768,(short)-780, 
		    (short)-791,(short)-802,(short)-813,(short)-824,(short)-835, 
		    (short)-845,(short)-855,(short)-865,(short)-874,(short)-883, 
		    (short)-892,(short)-901,(short)-909,(short)-917,(short)-925, 
		    (short)-933,(short)-940,(short)-947,(short)-953,(short)-960, 
		    (short)-966,(short)-972,(short)-977,(short)-982,(short)-987, 
		    (short)-992,(short)-996,(short)-1000,(short)-1004,(short)-1007, 
		    (short)-1010,(short)-1013,(short)-1015,(short)-1017,(short)-1019, 
		    (short)-1021,(short)-1022,(short)-1023,(short)-1023,(short)-1023, 
		    (short)-1023,(short)-1023,(short)-1022,(short)-1021,(short)-1020, 
		    (short)-1018,(short)-1016,(short)-1014,(short)-1012,(short)-1009, 
		    (short)-1005,(short)-1002,(short)-998,(short)-994,(short)-990, 
		    (short)-985,(short)-980,(short)-974,(short)-969,(short)-963, 
		    (short)-957,(short)-950,(short)-943,(short)-936,(short)-929, 
		    (short)-921,(short)-913,(short)-905,(short)-897,(short)-888, 
		    (short)-879,(short)-869,(short)-860,(short)-850,(short)-840, 
		    (short)-830,(short)-819,(short)-808,(short)-797,(short)-786, 
		    (short)-774,(short)-762,(short)-750,(short)-738,(short)-725,
		    (short)-712,(short)-699,(short)-686,(short)-673,(short)-659, 
		    (short)-645,(short)-631,(short)-617,(short)-603,(short)-588, 
		    (short)-574,(short)-559,(short)-543,(short)-528,(short)-513, 
		    (short)-497,(short)-481,(short)-466,(short)-450,(short)-433, 
		    (short)-417,(short)-401,(short)-384,(short)-367,(short)-351, 
		    (short)-334,(short)-317,(short)-300,(short)-283,(short)-265, 
		    (short)-248,(short)-230,(short)-213,(short)-195,(short)-178, 
		    (short)-160,(short)-142,(short)-125,(short)-107,(short)-89,
		    (short)-71,	(short)-53,	(short)-35,	(short)-17,	(short)0	
		    };

        /// <summary>
        /// Maps a fixed-point angle to a table index. A full turn of 6434 units covers all the
        /// entries, and negatives wrap. For example, 1608 gives 1608*360/6434 = 89.
        /// </summary>
        public int angleToTableIndex(int angle)
        {
            int aLen = m_aSinValues.GetLength(0);
            // The multiply comes before the divide to keep precision. Inputs above about 5.9
            // million overflow int.
            angle = (angle * aLen) / 6434;
            angle %= aLen;
            if (angle < 0) {
                angle += (short)aLen;
            }
            return angle;
        }

        /// <summary>
        /// Returns a heading angle from 0 to 2*pi. Straight up, where y is negative, is 0, and
        /// positive y is pi, so the angle is measured from the negative y axis.
        /// </summary>
        public int getAngleXY(int posX, int posY)
        {
            int result;
            if (posY == 0)
            {
                if (posX <= 0)
                    return Platform.PI_1DOT5;
                else
                    return 1608;
            }
            if (posX == 0)
            {
                if (posY >= 0)
                    return Platform.PI;
                else
                    return 0;
            }
            // posX*1024 overflows once |posX| reaches about 2 million.
            result = atan((posX * Platform.DEFAULTMATHSCALE) / -posY);
            if (posY > 0)
                result += Platform.PI;
            else if (posX < 0)
                result += Platform.PI * 2;
            return result;
        }
    }
}
