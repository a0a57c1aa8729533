/*
 * Presents ID3 properties as one view over the ID3v2 and ID3v1 tag groups held by mRI. Reads use
 * ID3v2 when its "Exist" property is true and otherwise fall back to ID3v1.
 */
namespace SeldaVio.MFR.Props.ID3
{
    public class DefaultID3PG : PropGroup
    {
        protected override void onInitValues()
        {
        }

        public override object GetInitialValue(string pPropertyKey)
        {
            return getValue(pPropertyKey, false);
        }

        public override object GetValue(string pPropertyKey)
        {
            return getValue(pPropertyKey, true);
        }

        /// <summary>
        /// Existence is checked in preview mode, so pending changes count; when both tags exist the
        /// value is written to each.
        /// </summary>
        public override void SetValue(string pPropertyKey, object pValue)
        {
            bool oldExist = isTagExist("ID3v1", true);
            bool newExist = isTagExist("ID3v2", true);

            if (oldExist)
                mRI.GetPropStatus("ID3v1", pPropertyKey).SetValue(pValue);

            // When neither tag exists, the value goes to ID3v2.
            if (newExist || !oldExist)
                mRI.GetPropStatus("ID3v2", pPropertyKey).SetValue(pValue);
        }

        public override void Apply()
        {
        }

        private object getPropertyValue(string pGroupID, string pField, bool pPreview)
        {
            return mRI.GetPropStatus(pGroupID, pField).GetValue(pPreview);
        }

        private bool isTagExist(string pGroupID, bool pPreview)
        {
            object exist = getPropertyValue(pGroupID, "Exist", pPreview);
            // The cast needs "Exist" to hold a bool.
            return (bool)exist;
        }

        private object getValue(string pField, bool pPreview)
        {
            if (isTagExist("ID3v2", pPreview))
                return getPropertyValue("ID3v2", pField, pPreview);
            else
                return getPropertyValue("ID3v1", pField, pPreview);
        }
    }
}
