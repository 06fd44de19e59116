/*
 * The program keeps its tool probes and encoders in static state (FFmpegWrapper, Encoders, the ffmpeg settings), as it
 * sets them once at start; tests that set them must not run side by side.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
