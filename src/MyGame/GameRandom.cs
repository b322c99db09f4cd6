/*
 * A static linear congruential generator shared by all callers. SetSeed fixes the sequence, and
 * NextInt steps it, swaps its 16-bit halves and returns 0 to n-1.
 */
namespace MyGame
{
    public class GameRandom
    {
        private static int randseed = 0;

        public GameRandom()
        {
        }

        public static void SetSeed(int seed)
        {
            randseed = seed;
        }

        public static int NextInt(int n)
        {
            randseed = unchecked(randseed * 1103515245 + 12345);
            int value = (randseed << 16) | ((randseed >> 16) & 65535);
            return System.Math.Abs(value % n);
        }

    }
}
