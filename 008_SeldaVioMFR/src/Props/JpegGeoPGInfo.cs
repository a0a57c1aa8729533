/*
 * Registers the "Jpeg: Geo" property group: Init lists five string properties whose keys match
 * those JpegGeoPG answers, and CreatePropertyGroup supplies a new JpegGeoPG to compute them.
 */
using System;
using System.Collections;

namespace SeldaVio.MFR.Props
{
    public class JpegGeoPGInfo : PropGroupInfo
    {
        public override void Init()
        {
            mOrderValue = 4;
            mID = "JpegGeo";
            mName = "Jpeg: Geo";
            ArrayList al = new ArrayList();
            al.Add(new PropInfo(mName, "Latitude", "Latitude", "Image Latitude", PropertyType.String, 100));
            al.Add(new PropInfo(mName, "Longitude", "Longitude", "Image Longitude", PropertyType.String, 100));
            al.Add(new PropInfo(mName, "Nearby1", "Nearby Country", "Name of the nearest country", PropertyType.String, 60));
            al.Add(new PropInfo(mName, "Nearby2", "Nearby Region", "Name of the nearest region", PropertyType.String, 60));
            // Nearby3 has no case of its own in JpegGeoPG; the default branch of that switch
            // serves it with the place name.
            al.Add(new PropInfo(mName, "Nearby3", "Nearby Place", "Name of the nearest place or city", PropertyType.String, 60));
            mPropInfos = (PropInfo[])al.ToArray(typeof(PropInfo));
        }

        public override PropertyGroup CreatePropertyGroup()
        {
            return new JpegGeoPG();
        }
    }
}
