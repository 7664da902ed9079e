namespace EvnoMex
{
    public static class Math2D
    {
        /// <summary>A rows x cols matrix holding value everywhere.</summary>
        public static float[,] Uniform(int rows, int cols, float value)
        {
            float[,] m = new float[rows, cols];
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++) m[i, j] = value;
            }
            return m;
        }
    }
}
