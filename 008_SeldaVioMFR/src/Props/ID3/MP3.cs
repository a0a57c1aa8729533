using System;
using System.Windows.Forms;
using System.IO;
using System.Text;

using SeldaVio.MFR.Items;
using SeldaVio.MFR.Props;

// Under using ID3 tags can be done with UltraID3 tag library
using UltraID3Lib;

// using MP3 file information can be done with MpegMP3Lib library
using MetaDataExtractor;

namespace SeldaVio.MFR.Props.ID3
{
   /// <summary>
   /// Enum of V1/V2 tags, MPEG info
   /// </summary> 
   public enum TagVersion
   {
      /// <summary>
      /// Both V1 and V2 asked
      /// </summary> 
      Default = 0,
      /// <summary>
      /// V1 asked
      /// </summary> 
      V1,
      /// <summary>
      /// V2 asked
      /// </summary> 
      V2,
      /// <summary>
      /// MPEG info asked
      /// </summary> 
      MPEG,
   }
}
namespace SeldaVio.MFR.Props.ID3
{
   /// <summary>
   /// Definition of Property Group for MP3
   /// </summary>
   public class MP3PG : PropGroup
   {
      /// <summary>
      /// Read original ID3v1 and ID3v2 info
      /// </summary> 
      private ID3OrgTag mOrg;

      /// <summary>
      /// Current state of ID3/MPEG stuff
      /// </summary> 
      ID3CurrentTag mCur;

      /// <summary>
      /// This Exception contains an Exception thrown while creation or loading ID3 Tags
      /// </summary> 
      private Exception mID3Exception = null;

      /// <summary>
      /// MP3 path read or null if not read yet.
      /// The only reason to track the path is ReadValues call. ReadValues reload tags. So it should be performed
      /// when Item was renamed and Apply called
      /// </summary> 
      private string mReadPath = null;

      /// <summary>
      /// Initialize with new Item to get property values from
      /// </summary>
      /// <param name="ri">New Item to get property values from</param>
      public override void Init( IRenameItem ri )
      {
         base.Init(ri);
      }
      /// <summary>
      /// Is extension of the file Item is .MP3 or not
      /// </summary>
      private bool IsMP3Ext()
      {
         string str = Path.GetExtension(mRI.FullName);
         return 0 == string.Compare( str, ".MP3", true );
      }
      /// <summary>
      /// Read File/Folder Properties
      /// </summary>
      public override void ReadValues()
      {
         // The result of Read is kept as the validity state. Null means the tag was loaded, and
         // every other method checks this before it touches mOrg.
         mID3Exception = Read();
         PreviewStart();
      }
      /// <summary>
      /// Read Tag/MPEG data from the file
      /// </summary>
      /// <returns>Exception</returns>
      private Exception Read()
      {
         // folders
         if( mRI.IsFolder )
         {
            return new Exception( "ID3 tag not exist for folders" );
         }

         if( IsMP3Ext() == false )
         {
            return new Exception( "File does not have a .MP3 extension" );
         }

         // The item can exist in the list without a file on disk. In that case the shared
         // not-found exception is returned, not a new one.
         if( mRI.Exists == false ) // might not exist if RI subsrcibe to registry
         {
            return RenameItemNotFoundException; // my PropGroup excpetion
         }

         // MP3 file
         try
         {
            // Any parse failure is turned into the returned exception, so a bad file only marks
            // this item invalid and does not stop the batch.
            mOrg = new ID3OrgTag( mRI.FullPath );
            // The path is stored only after a successful load, so Apply can tell whether the file
            // moved since then.
            mReadPath = mRI.FullPath;
         }
         catch( Exception ex )
         {
            return new Exception("Invalid MP3 file: \n" + ex.Message, ex );
         }

         return null;
      }

      /// <summary>
      /// Called when preview new set of files started. 
      /// One can use this function to cache teporary settings.
      /// Properties values will be restored as specified
      /// </summary>
      public override void PreviewStart()
      { 
         if ( Valid == false )
         {
            return;
         }

         bool isV1 = mOrg.IsTagExist(TagVersion.V1);
         bool isV2 = mOrg.IsTagExist(TagVersion.V2);

         // The current-state object is reused across previews. Reset clears edits and sets which
         // tags exist, so old edits never leak into a new preview.
         if( mCur == null ) // is it first time?
         {
            mCur = new ID3CurrentTag( isV1, isV2 );
         }

         else
         {
            mCur.Reset( isV1, isV2 );
         }
      }


      /// <summary>
      /// Devide PropertyKey to (V1, V2, MPEG, Default) + ID
      /// </summary>
      /// <param name="PropertyKey">Property key string</param>
      /// <param name="TagVersion">Tag version: V1, V2, Default</param>
      /// <param name="FieldID">Field ID string in form TALB, TBPM etc.. for V2 </param>
      private static void GetFieldInfo( string PropertyKey, out TagVersion TagVersion, out string FieldID )
      {
         if( PropertyKey == null )
         {
            throw new ArgumentNullException("PropertyKey");
         }

         // A key of three characters or fewer cannot carry a prefix plus a name, so it is passed
         // through whole as a Default field.
         if( PropertyKey.Length <= 3 )
         {
            TagVersion = TagVersion.Default;
            FieldID = PropertyKey;
            return;
         }

         // Check if it is V1 or V2 or MPEG otherwise default
         string str = PropertyKey.Substring(0, 3 );

         // The prefix test ignores case, so "v2_Title" is treated like "V2_Title". Only the first
         // three characters are cut, so "V2_FID_TALB" gives V2 with field "FID_TALB".
         if( 0 == string.Compare("V1_", str, true ) )
         {
            TagVersion = TagVersion.V1;
         }
         else if( 0 == string.Compare("V2_", str, true ) )
         {
            TagVersion = TagVersion.V2;
         }
         else if( 0 == string.Compare("MP_", str, true ) )
         {
            TagVersion = TagVersion.MPEG;
         }
         else
         {
            // Any other key, such as "Artist", keeps its full text and reads the combined tag.
            TagVersion = TagVersion.Default;
            FieldID = PropertyKey;
            return;
         }

         FieldID = PropertyKey.Substring(3);
      }
      /// <summary>
      /// Procsess string. Reinterpret it in default encoding and eliminate Nulls '\0'
      /// </summary>
      private static string FixStr( string Value )
      {
         if( Value == null )
         {
            return string.Empty;
         }

         // Each char is narrowed to one byte, so the string is treated as raw bytes and decoded
         // again with the system ANSI code page. A char above 255 makes Convert.ToByte throw
         // OverflowException.
         byte[] b = new byte[Value.Length];

         // convert to byte array
         for( int i = 0; i < Value.Length; i++ )
         {
            b[i] = Convert.ToByte( Value[i] );
         }

         // use default encoding as it should be in original MP3
         Value = System.Text.Encoding.Default.GetString( b);
         // Trim runs before the nulls are removed, and '\0' is not whitespace. So "AB \0" becomes
         // "AB " and keeps its trailing space, while "AB\0\0" becomes "AB". Newlines become spaces
         // so the value stays on one grid line.
         Value = Value.Trim();
         return Value.Replace("\0", string.Empty).Replace( "\n", " ");
      }

      /// <summary>
      /// Return true if Tag is valid
      /// </summary>
      private bool Valid
      {
         get { return mID3Exception == null; }
      }

      /// <summary>
      /// Return Field Value by Field ID for MPEG Info
      /// </summary>
      /// <param name="FieldID">Field ID string</param>
      /// <returns>Value</returns>
      public string GetMpegFieldValue( string FieldID )
      {
         if( FieldID == "TagVersions" )
         {
            // Gives "1, 2" when both tags exist, "1" or "2" for one, and an empty string for none.
            string sVersion = string.Empty;
            if( mOrg.IsTagExist( TagVersion.V1 ) )
            {
               sVersion += "1";
            }

            if( mOrg.IsTagExist( TagVersion.V2 ) )
            {
               if( sVersion != string.Empty )
               {
                  sVersion += ", ";
               }
               sVersion += "2";
            }
            return sVersion;
         }

         if( FieldID == "Bitrate" )
         {
            return mOrg.GetBitRate();
         }
         if( FieldID == "Copyright")
         {
            if( mOrg.FirstMPEGFrameInfo.CopyrightFlag == false )
            {
               return "No";
            }
            else
            {
               return "Yes";
            }
         }
         if( FieldID == "Duration" )
         {
            return mOrg.GetDuration();
         }
         if( FieldID == "Frequency" )
         {
            return mOrg.FirstMPEGFrameInfo.Frequency.ToString();
         }
         if( FieldID == "Layer" )
         {
            return mOrg.FirstMPEGFrameInfo.Layer.ToString();
         }
         if( FieldID == "Level" )
         {
            return mOrg.FirstMPEGFrameInfo.Level.ToString();
         }
         if( FieldID == "Mode" )
         {
            return mOrg.FirstMPEGFrameInfo.Mode.ToString();
         }
         if( FieldID == "VBR" )
         {
            if( mOrg.VBRInfo.FoundFlag == false )
            {
               return "No";
            }
            else
            {
               return "Yes";
            }
         }
         if( FieldID == "VBRQuality" )
         {
            // The quality column stays empty unless a VBR header was found and it has a rating.
            if( mOrg.VBRInfo.FoundFlag == false || mOrg.VBRInfo.QualityRatingExists == false )
            {
               return string.Empty;
            }

            return mOrg.VBRInfo.QualityRating.ToString();
         }
         
         // An unknown MPEG field name throws, so every "MP_" key in the info list must have a
         // branch here.
         throw new NotSupportedException(FieldID);
      }
      /// <summary>
      /// Return property value for the property key
      /// </summary>
      /// <param name="PropertyKey">unique key of the propery</param>
      public override object GetInitialValue( string PropertyKey )
      {
         if( PropertyKey == null )
         {
            throw new ArgumentNullException("PropertyKey");
         }

         // check if key refers to Exception
         if( PropertyKey == "Error" || Valid == false )
         {
            return mID3Exception;
         }

         // defive key to property for (V1 or V2 tag or MPEG) and ID of the property
         TagVersion TagVersion;
         string Field;
         GetFieldInfo( PropertyKey, out TagVersion, out Field );

         if( TagVersion == TagVersion.MPEG )   // MPEG
         {
            return GetMpegFieldValue( Field );
         }

         // V1 or V2
         if( Field == "Exist" )
         {
            // Tag existence is returned as a bool for the check box column, not as a string.
            return mOrg.IsTagExist( TagVersion );
         }

         string sValue = mOrg.GetFieldValue( TagVersion, Field );
         return FixStr( sValue );
      }

      /// <summary>
      /// Return property value for the property key
      /// </summary>
      /// <param name="PropertyKey">unique key of the propery</param>
      public override object GetValue( string PropertyKey )
      {
         if( PropertyKey == null )
         {
            throw new ArgumentNullException("PropertyKey");
         }

         // check if key refers to Exception
         if( PropertyKey == "Error" || Valid == false )
         {
            return mID3Exception;
         }

         // defive key to property for (V1 or V2 tag or MPEG) and ID of the property
         TagVersion TagVersion; // V1 or V2 tag
         string Field;
         GetFieldInfo( PropertyKey, out TagVersion, out Field );

         if( TagVersion == TagVersion.MPEG )   // MPEG
         {
            return GetMpegFieldValue( Field );
         }

         // V1 or V2
         if( Field == "Exist" )
         {
            return mCur.IsTagExist( TagVersion );
         }

         string sValue = mCur.GetFieldValue( TagVersion, Field );
         // This marker string tells the code to show the V1 value. Note that "V1_" is put before
         // the whole key, so "Artist" is looked up as "V1_Artist".
         if( sValue == "@@MFR_Switch_V1" )
         {
            return GetInitialValue( "V1_" + PropertyKey );
         }

         // A null from the current state means the field was never edited, so the value read from
         // the file is shown.
         if( sValue != null )
         {
            return sValue;
         }

         return GetInitialValue( PropertyKey );
      }
      /// <summary>
      /// Set Value for the Property Key
      /// </summary>
      /// <param name="PropertyKey">unique key of the propery</param>
      /// <param name="Value">value to set</param>
      public override void SetValue( string PropertyKey, object Value )
      {
         if( PropertyKey == null )
         {
            throw new ArgumentNullException("PropertyKey");
         }

         if( Value == null ) // kind of Boolean value
         {
            throw new ArgumentNullException("Value");
         }

         if( Valid == false )
         {
            return;
         }

         // defive key to property for (V1 or V2 tag or MPEG) and ID of the property
         TagVersion TagVersion; // V1 or V2 tag
         string Field;
         GetFieldInfo( PropertyKey, out TagVersion, out Field );

         // "Exist" takes a bool from the check box. Only false deletes the tag. True, or any
         // non-bool value, changes nothing, so a missing tag can't be created here.
         if( Field == "Exist" ) // not string
         {
            bool bRemove = false;
            if( Value is bool )
            {
               bRemove = (bool)Value == false;
            }
            if( bRemove )
            {
               mCur.DeleteTag( TagVersion );
            }
            return;
         }

         // always presented
         mCur.SetFieldValue( TagVersion, Field, (string)Value );
      }

      /// <summary>
      /// Apply changed values if any. Write file if changed etc
      /// </summary>
      public override void Apply()
      {
         // Nothing is written for an invalid tag, a missing file, or when no tag field changed.
         if( Valid == false || mRI.Exists == false || mCur.IsTagChanged( TagVersion.Default ) == false )
         {
            return;
         }

         // mReadPath is compared ignoring case, as Windows paths are. A rename, or a file never
         // read, gives a mismatch and forces a reread.
         if( string.Compare( mReadPath, mRI.FullPath, true ) != 0 )
         {
            // file was renamed, file is changed and need to get tags again
            // since reread object from original file to get current changes
            mID3Exception = Read(); // since this field can be set from outside and then will overwrite anything
            if( Valid == false )
            {
               throw new Exception( "Failed to reread mp3 file", mID3Exception );
            }
         }

         // Edits must be merged into the original tag before Write, or the file would be written
         // unchanged.
         mCur.Apply( mOrg );
         mOrg.Write();
      }
   }
}
