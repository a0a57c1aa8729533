/*
 * Describes the Audio Tag property group and builds the AudioTagPG instances for it. Init
 * registers one PropInfo per supported field, sorts the list and stores it as the group's property
 * set. Most keys are TagLib Tag property names, because AudioTagPG looks up each key by reflection
 * on the tag. TagTypes and RemoveTags are handled by AudioTagPG itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeldaVio.MFR.Props;
using TagLib;

namespace SeldaVio.MFR.Filters.PropertyGroups.Audio
{
    public class AudioTagPgInfo : PropGroupInfo
    {
        public override void Init()
        {
            // The order value 4 lies between the ID3v1 group's 2 and the FreeDB group's 5.
            mOrderValue = 4;
            // mName, not mID, is passed as the first argument of every PropInfo below.
            mID = "MediaTag";
            mName = "Audio Tag";

            var propsList = new List<PropInfo>();
            // Each key must match a Tag property name exactly, since AudioTagPG.SetValue passes it
            // to GetProperty. A key with no matching property can't be edited.
            propsList.Add(new PropInfo(mName, "Title", "Title", string.Empty, PropertyType.String, 100));
            // Performers, AlbumArtists, Composers and Genres are string arrays on the tag. They
            // are shown and entered as one semicolon-separated string.
            propsList.Add(new PropInfo(mName, "Performers", "Performers", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "AlbumArtists", "Album Artists", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "Composers", "Composers", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "Album", "Album", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "Comment", "Comment", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "Genres", "Genres", string.Empty, PropertyType.String, 100));
            // Year, Track, TrackCount, Disc, DiscCount and BeatsPerMinute are numeric on the tag
            // but listed as strings. AudioTagPG converts the entered text with Convert.ChangeType,
            // so "7" for Track becomes 7.
            propsList.Add(new PropInfo(mName, "Year", "Year", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "Track", "Track", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "TrackCount", "Track Count", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "Disc", "Disc", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "DiscCount", "Disc Count", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "Lyrics", "Lyrics", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "Grouping", "Grouping", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "BeatsPerMinute", "Beats Per Minute", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "Conductor", "Conductor", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "Copyright", "Copyright", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "MusicBrainzArtistId", "Music Brainz Artist ID", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "MusicBrainzReleaseId", "Music Brainz Release ID", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "MusicBrainzReleaseArtistId", "Music Brainz Release Artist ID", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "MusicBrainzTrackId", "Music Brainz Track ID", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "MusicBrainzDiscId", "Music Brainz Disc ID", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "AmazonId", "Amazon ID", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "MusicIpId", "MusicIP ID", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "MusicBrainzReleaseStatus", "Music Brainz Release Status", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "MusicBrainzReleaseType", "Music Brainz ReleaseType", string.Empty, PropertyType.String, 100));
            propsList.Add(new PropInfo(mName, "MusicBrainzReleaseCountry", "Music Brainz ReleaseCountry", string.Empty, PropertyType.String, 100));
            // The First entries and TagTypes use PropertyType.Characters rather than String. On
            // the tag, each First value is taken from the matching array; for example,
            // FirstPerformer is the first entry of Performers.
            propsList.Add(new PropInfo(mName, "FirstAlbumArtist", "First AlbumArtist", string.Empty, PropertyType.Characters, 100));
            propsList.Add(new PropInfo(mName, "FirstPerformer", "First Performer", string.Empty, PropertyType.Characters, 100));
            propsList.Add(new PropInfo(mName, "FirstComposer", "First Composer", string.Empty, PropertyType.Characters, 100));
            propsList.Add(new PropInfo(mName, "FirstGenre", "First Genre", string.Empty, PropertyType.Characters, 100));

            // AudioTagPG builds this value from the tag's TagTypes flags on each read instead of
            // using the recorded value.
            propsList.Add(new PropInfo(mName, "TagTypes", "Tag Types", string.Empty, PropertyType.Characters, 100));
            // No Tag property backs this Boolean. AudioTagPG.SetValue handles it before any
            // reflection lookup.
            propsList.Add(new PropInfo(mName, "RemoveTags", "RemoveTags", string.Empty, PropertyType.Boolean, 100));

            // Ordinal comparison is case-sensitive and culture-independent, so the order follows
            // character codes; for example, "Track" sorts before "TrackCount".
            propsList.Sort((pi1, pi2) => string.CompareOrdinal(pi1.Name, pi2.Name)); 

            mPropInfos = propsList.ToArray();
        }

        public override PropertyGroup CreatePropertyGroup()
        {
            // Each call returns a new group with its own edit state.
            return new AudioTagPG();
        }
    }
}
