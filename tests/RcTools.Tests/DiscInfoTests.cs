/*
 * Checks three behaviours of DiscInfo and TrackInfo: GetTrack gives null outside the valid index
 * range, Clear blanks every text property while reusing the same track collection, and
 * StartAddress adds the pre-gap only once IncludePreGap is set.
 */
using System.Collections.ObjectModel;
using Valletra.RCPlugin.RcTools;
using Xunit;

namespace RcTools.Tests
{
    public class DiscInfoTests
    {
        [Fact]
        public void GetTrackGivesNullOutOfRange()
        {
            DiscInfo info = new DiscInfo();
            TrackInfo track = new TrackInfo();
            info.AddTrack(track);

            Assert.Same(track, info.GetTrack(0));
            // With one track added, index 1 is one past the end and -1 is below the start, so both
            // must give null rather than throw.
            Assert.Null(info.GetTrack(1));
            Assert.Null(info.GetTrack(-1));
        }

        [Fact]
        public void ClearEmptiesTextsAndKeepsTheSameTracks()
        {
            DiscInfo info = new DiscInfo();
            info.DiscType = "CD-RW, appendable";
            info.NumberOfTracks = "4";
            info.FreeSpace = "1.0 MB";
            info.UsedSpace = "2.0 MB";
            info.AddTrack(new TrackInfo());
            // The reference is kept so the test can prove Clear empties this same collection
            // instead of replacing it.
            ObservableCollection<TrackInfo> tracks = info.Tracks;

            info.Clear();

            Assert.Equal(string.Empty, info.DiscType);
            Assert.Equal(string.Empty, info.NumberOfTracks);
            Assert.Equal(string.Empty, info.FreeSpace);
            Assert.Equal(string.Empty, info.UsedSpace);
            Assert.Same(tracks, info.Tracks);
            Assert.Empty(tracks);
        }

        [Fact]
        public void StartAddressShowsThePreGapOnlyWhenIncluded()
        {
            TrackInfo track = new TrackInfo();
            track.StartAddress = "00:02:00";
            track.PreGap = "00:02:00";
            // IncludePreGap has not been set, so the pre-gap value is ignored.
            Assert.Equal("00:02:00", track.StartAddress);

            track.StartAddress = "03:20:00";
            track.IncludePreGap = true;
            // The combined text puts the pre-gap first, then " - ", then the start address.
            Assert.Equal("00:02:00 - 03:20:00", track.StartAddress);
        }
    }
}
