// ReSharper disable once CheckNamespace

/// <summary>
/// Double related extension methods grouped into a custom static class
/// </summary>
public static class DoubleExtensions {
    /// <summary>
    /// Quantizes a double to the closest (plus or minus) 'quantizeAmount' and returns the result. This is used for snapping
    /// a value to a discrete grid or interval by rounding the value to the nearest multiple of the quantize amount.
    /// For example, if the quantizeAmount is 5, the value 26  would be quantized to 25
    /// </summary>
    public static double Quantize (this double value, double quantizeAmount) {
        // A zero step would divide by zero below.
        if (quantizeAmount <= 0) {
            throw new ArgumentException($"{quantizeAmount} must be greater than zero");
        }

        double roundingAmount = quantizeAmount * 0.5;

        // Adding half a step away from zero and then truncating with the int cast rounds halves
        // away from zero. With step 5, 26 gives 28.5/5 = 5.7, so 25; 27.5 gives 30; and -27 gives
        // -29.5/5 = -5.9, so -25.
        value += value < 0
                ? -roundingAmount
                : +roundingAmount;

        int quotient = (int)(value / quantizeAmount);

        return quotient * quantizeAmount;
    }

}
