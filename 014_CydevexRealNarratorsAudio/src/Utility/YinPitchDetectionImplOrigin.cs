using System;

namespace Cydevex.RealNarrators.Audio.Utility
{
    internal static class YinPitchDetectionImplOrigin
    {
        // http://audition.ens.fr/adc/sw/yin.html

        public static float? GetBetterTau(ReadOnlySpan<float> float32AudioBuffer, float threshold = 0.1f,
            float probabilityThreshold = 0.1f)
        {
            var bufSize = 1; // bufSize prepared to be a power of two
            while (bufSize < float32AudioBuffer.Length)
            {
                bufSize *= 2;
            }

            bufSize /= 2;

            // Step 1: Calculates the squared difference of the signal with a shifted version of itself.
            var yinBufferHalfSize = bufSize / 2;
            var yinBuffer = new float[yinBufferHalfSize];

            float probability = 0f;
            var tau = 0;
            for (var i = 0; i < yinBufferHalfSize; i++)
            {
                yinBuffer[i] = 0;
            }

            /* 	
	            	The algorithm consists of five steps:

	            	1) Autocorrelation

	            	2) Difference function

	            	3) Cumulative mean normalized difference function

	            	4) Absolute threshold

	            	5) A parabolic interpolation step
	            */
            for (var t = 1; t < yinBufferHalfSize; t++)
            {
                for (var i = 0; i < yinBufferHalfSize; i++)
                {
                    var delta = float32AudioBuffer[i] - float32AudioBuffer[i + t];
                    yinBuffer[t] += delta * delta;
                }
            }

            yinBuffer[0] = 1;
            var runningSum = 0f;
            for (var t = 1; t < yinBufferHalfSize; t++)
            {
                runningSum += yinBuffer[t];
                yinBuffer[t] *= t / runningSum;
            }

            /*

	            	Step 4: Simplified absolute threshold 
	            
	            	This step uses a fixed absolute threshold. 
	            	This threshold value should be selected depending on the power of the signal.

	            */

            for (tau = 2; tau < yinBufferHalfSize; tau++)
            {
                if (yinBuffer[tau] < threshold)
                {
                    while (tau + 1 < yinBufferHalfSize && yinBuffer[tau + 1] < yinBuffer[tau])
                    {
                        tau++;
                    }

                    probability = 1 - yinBuffer[tau];
                    break;
                }
            }

            /* if no pitch found, return null */
            if (tau == yinBufferHalfSize || yinBuffer[tau] >= threshold)
            {
                return null;
            }
            else if (probability < probabilityThreshold)
            {
                return null;
            }

            /*
	            	Step 5: Parabolic interpolation
	            
	            	This step is used to increase the resolution of the algorithm 
	            	as the fundamental period is an integer value of samples. 
	            	Other methods could be researched to achieve this same goal.

	            */

            var betterTau = 0f;
            var x0 = 0;
            var x2 = 0;

            if (tau < 1)
            {
                x0 = tau;
            }
            else
            {
                x0 = tau - 1;
            }

            if ((tau + 1) < yinBufferHalfSize)
            {
                x2 = tau + 1;
            }
            else
            {
                x2 = tau;
            }

            if (x0 == tau)
            {
                if (yinBuffer[tau] <= yinBuffer[x2])
                {
                    betterTau = tau;
                }
                else
                {
                    betterTau = x2;
                }
            }
            else if (x2 == tau)
            {
                if (yinBuffer[tau] <= yinBuffer[x0])
                {
                    betterTau = tau;
                }
                else
                {
                    betterTau = x0;
                }
            }
            else
            {
                var s0 = yinBuffer[x0];
                var s1 = yinBuffer[tau];
                var s2 = yinBuffer[x2];
                /* fixed AUBIO implementation */
                betterTau = tau + (s2 - s0) / (2 * (2 * s1 - s2 - s0));
            }

            return betterTau;
        }

        public static float? DetectPitch(float[] float32AudioBuffer, float threshold = 0.1f, float sampleRate = 44100,
            float probabilityThreshold = 0.1f)
        {
            var pitchInHertz = -1f;

            float? tau = GetBetterTau(float32AudioBuffer, threshold, probabilityThreshold);

            if (tau == null)
            {
                return null;
            }

            pitchInHertz = sampleRate / tau!.Value; /* in Hz */

            return pitchInHertz;
        }
    }
}
