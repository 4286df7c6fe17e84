/*
 * Integer math in fixed point, where DEFAULTMATHSCALE (1024) stands for 1.0 and a full turn of
 * angle is 6434, twice Platform.PI. sin and cos read a table through angleToTableIndex, tan
 * divides them, atan evaluates a polynomial that getAngleXY builds on, and sqrt runs Newton steps.
 * rand steps a cursor through a fixed table that srand positions. random uses the system generator
 * for small ranges and the table for larger ones.
 */
using System;

namespace PlatformLib
{
    class FixedMath
    {
        System.Random systemRandom = new System.Random();

        /// <summary>
        /// Only the low 8 bits of the seed are kept, so the cursor starts at 10000000 &amp; 0xff =
        /// 128.
        /// </summary>
        public FixedMath() {
            srand(10000000);
        }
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
        public byte abs(byte value)
        {
            if (value < 0)
            {
                return (byte)-value;
            }
            return value;
        }

        /// <summary>
        /// Advances on every rand call and is masked to 8 bits when used, so the sequence repeats
        /// every 256 calls and stays in range even after the int wraps negative.
        /// </summary>
        private int random_index;
        public int rand()
        {
            return random_table[random_index++ & 0xff];
        }
        /// <summary>
        /// Ranges below 20 come from System.Random and give 0 to num-1. Larger ranges scale a table
        /// value, for example rand() 128 with num 40 gives 128*40 &gt;&gt; 8 = 20.
        /// </summary>
        public int random(int num)
        {
            if (num < 20) {
                return systemRandom.Next(num);
            }
            return (rand() * num) >> 8;
        }
        public void srand(int seed) {
            random_index = seed & 0xff;
        }
        public int sin(int angle)
        {
            angle = angleToTableIndex(angle);
            return m_aSinValues[angle];
        }
        public int cos(int angle)
        {
            // 1608 is half of Platform.PI, a quarter turn, so cos(a) reads the sine of a plus a
            // quarter turn.
            angle = angleToTableIndex(angle + 1608);
            return m_aSinValues[angle];
        }
        public int tan(int angle)
        {
            int x = sin(angle);
            int y = cos(angle);
            int t;
            // A zero cosine yields the largest int for a positive sine and the smallest otherwise,
            // instead of dividing by zero. Any other ratio is rescaled so that 1024 means 1.0; for
            // example, sin 700 over cos 700 gives 1024.
            if (y == 0) {
                if (x > 0) {
                    t = Int32.MaxValue;
                } else {
                    t = Int32.MinValue;
                }
            } else {
                t = ((x * Platform.DEFAULTMATHSCALE) / y);
            }
            return t;
        }

        /// <summary>
        /// Returns an angle in the units sin takes, where 1608 is a quarter turn. Inputs above 1.0
        /// use atan(v) = quarter turn - atan(1/v), with 1/v formed as 1024*1024/v, so 2048 becomes
        /// 1608 - atan(512). Inputs below -1.0 use the negative quarter turn in the same way.
        /// </summary>
        public int atan(int value)
        {

            if ((value) > Platform.DEFAULTMATHSCALE) {
                return 1608 - atan((Platform.DEFAULTMATHSCALE*Platform.DEFAULTMATHSCALE)/ value);
            } 
            if ((value) < -Platform.DEFAULTMATHSCALE) {
            // IF NEG ANGLE, RETURN NEG VALUE!
                return -1608 - atan((Platform.DEFAULTMATHSCALE*Platform.DEFAULTMATHSCALE) / value);
            }
		    // Within [-1, 1] the input is rescaled to 16 fractional bits and an odd polynomial is
		    // evaluated on v squared, then multiplied once by v and returned to the 1024 scale.
		    // long keeps products of 65536-scale values from overflowing.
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
        /// Newton's step x = (x + value*1024/x)/2 converges on sqrt(value*1024), which is the
        /// fixed-point root, and the loop always runs ten steps. For 4096 (4.0), the guesses are
        /// 2560, 2099, 2048, then 2048, which is 2.0.
        /// </summary>
        public int sqrt(int value)
        {
            if (value == 0) {
                return 0;
            }

            long xValue = value;
            long xResult = (value + Platform.DEFAULTMATHSCALE) / 2;

            for (int i = 0; i < 10; i++) {
                xResult = (xResult + ((xValue * Platform.DEFAULTMATHSCALE) / xResult)) / 2;
            }

            return (int)xResult;
        }

        /// <summary>
        /// Read only through rand's 8-bit mask, so the table must keep 256 entries.
        /// </summary>
        private static short[] random_table = { 
		    254,	242,	125,	21,	82,
		    2,	133,	83,	51,	195, 
		    232,	139,	223,	107,	166, 
		    196,	156,	14,	235,	66,
		    59,	87,	72,	109,	37,
		    11,	216,	236,	185,	79,
		    100,	120,	90,	119,	194,
		    39,	237,	7,	137,	78,
		    8,	255,	13,	20,	101,
		    26,	240,	81,	27,	35,
		    182,	138,	187,	188,	160,
		    5,	233,	73,	71,	201,
		    92,	226,	74,	164,	150, 
		    161,	108,	44,	213,	203, 
		    230,	69,	38,	172,	80,    
		    112,	174,	253,	17,	176,	
		    53,	238,	30,	9,	215, 
		    36,	88,	224,	197,	129, 
		    168,	96,	121,	124,	178, 
		    28,	169,	152,	115,	40,	
		    55,	103,	141,	151,	228, 
		    61,	163,	132,	113,	0,	
		    177,	208,	158,	128,	91, 
		    123,	207,	247,	104,	252, 
		    43,	147,	222,	162,	63, 
		    64,	191,	231,	134,	70, 
		    146,	135,	22,	157,	23,	
		    25,	220,	214,	94,	153,
		    149,	204,	12,	229,	219, 
		    84,	31,	239,	211,	62, 
		    4,	198,	33,	86,	67, 
		    190,	250,	227,	95,	248, 
		    210,	183,	6,	179,	41, 
		    89,	130,	85,	110,	199, 
		    58,	205,	193,	148,	244, 
		    140,	15,	117,	145,	47, 
		    122,	54,	192,	251,	241,
		    10,	56,	170,	243,	24, 
		    175,	111,	93,	75,	50, 
		    105,	34,	48,	116,	106, 
		    155,	29,	144,	206,	65, 
		    46,	118,	217,	171,	42, 
		    19,	3,	181,	49,	127, 
		    76,	136,	202,	167,	114, 
		    77,	212,	186,	159,	16, 
		    225,	221,	173,	154,	246, 
		    60,	52,	234,	97,	45,	
		    102,	98,	32,	184,	1,	
		    245,	142,	131,	189,	68, 
		    143,	218,	57,	200,	99, 
		    18,	249,	126,	165,	180,	
		    209
		    };

        private static short[] m_aSinValues = {
		    0,	17,	35,	53,	71,	
		    89,	107,	125,	142,	160, 
		    178,	195,	213,	230,	248, 
		    265,	283,	300,	317,	334,	
		    351,	367,	384,	401,	417, 
		    433,	450,	466,	481,	497, 
		    513,	528,	543,	559,	574,
		    588,	603,	617,	631,	645, 
		    659,	673,	686,	699,	712,
		    725,	738,	750,	762,	774, 
		    786,	797,	808,	819,	830, 
		    840,	850,	860,	869,	879,	
		    888,	897,	905,	913,	921, 
		    929,	936,	943,	950,	957,
		    963,	969,	974,	980,	985, 
		    990,	994,	998,	1002,1005,
		    1009,1012,1014,1016,1018, 
		    1020,1021,1022,1023,1023,
		    1023,1023,1023,1022,1021, 
		    1019,1017,1015,1013,1010, 
		    1007,1004,1000,996,	992, 
		    987,	982,	977,	972,	966, 
		    960,	953,	947,	940,	933, 
		    925,	917,	909,	901,	892, 
		    883,	874,	865,	855,	845, 
		    835,	824,	813,	802,	791, 
		    780,	768,	756,	744,	731, 
		    719,	706,	693,	680,	666, 
		    652,	638,	624,	610,	596,	
		    581,	566,	551,	536,	521,	
		    505,	489,	474,	458,	441, 
		    425,	409,	392,	376,	359,
		    342,	325,	308,	291,	274, 
		    257,	239,	222,	204,	187,	
		    169,	151,	134,	116,	98,	
		    80,	62,	44,	26,	8,	
		    0,	-26,	-44,	-62,	-80,	
		    -98,	-116,-134,-151,-169, 
		    -187,-204,-222,-239,-257, 
		    -274,-291,-308,-325,-342, 
		    -359,-376,-392,-409,-425, 
		    -441,-458,-474,-489,-505, 
		    -521,-536,-551,-566,-581, 
		    -596,-610,-624,-638,-652, 
		    -666,-680,-693,-706,-719, 
		    -731,-744,-756,-768,-780, 
		    -791,-802,-813,-824,-835, 
		    -845,-855,-865,-874,-883, 
		    -892,-901,-909,-917,-925, 
		    -933,-940,-947,-953,-960, 
		    -966,-972,-977,-982,-987, 
		    -992,-996,-1000,-1004,-1007, 
		    -1010,-1013,-1015,-1017,-1019, 
		    -1021,-1022,-1023,-1023,-1023, 
		    -1023,-1023,-1022,-1021,-1020, 
		    -1018,-1016,-1014,-1012,-1009, 
		    -1005,-1002,-998,-994,-990, 
		    -985,-980,-974,-969,-963, 
		    -957,-950,-943,-936,-929, 
		    -921,-913,-905,-897,-888, 
		    -879,-869,-860,-850,-840, 
		    -830,-819,-808,-797,-786, 
		    -774,-762,-750,-738,-725,
		    -712,-699,-686,-673,-659, 
		    -645,-631,-617,-603,-588, 
		    -574,-559,-543,-528,-513, 
		    -497,-481,-466,-450,-433, 
		    -417,-401,-384,-367,-351, 
		    -334,-317,-300,-283,-265, 
		    -248,-230,-213,-195,-178, 
		    -160,-142,-125,-107,-89,
		    -71,	-53,	-35,	-17,	0	
		    };

        /// <summary>
        /// slot = angle*length/6434, wrapped into the table. A quarter turn of 1608 lands a quarter
        /// of the way in. C# % keeps the sign of a negative angle, so -1608 first gives minus a
        /// quarter of the length, and adding the length moves it to three quarters.
        /// </summary>
        public int angleToTableIndex(int angle)
        {
            int aLen = m_aSinValues.GetLength(0);
            angle = (angle * aLen) / 6434;
            angle %= aLen;
            if (angle < 0) {
                angle += aLen;
            }
            return angle;
        }

        /// <summary>
        /// Heading of (posX, posY) from the origin in 6434-per-turn units. 0 points toward negative
        /// y, a quarter turn toward positive x and PI toward positive y. Points on an axis are
        /// answered directly so that atan never divides by zero, and the origin returns PI_1DOT5.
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
            // The atan of x over -y gives the angle within a half plane. Positive y adds PI, and
            // negative x with negative y adds a full turn to keep the result positive. For
            // example, (1, -1) gives atan(1024), about 804, while (-1, -1) gives about -804 +
            // 6434.
            result = atan((posX * Platform.DEFAULTMATHSCALE) / -posY);
            if (posY > 0)
                result += Platform.PI;
            else if (posX < 0)
                result += Platform.PI * 2;
            return result;
        }
    }
}
