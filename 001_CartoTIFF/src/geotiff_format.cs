/*
 * Turns a georeferenced TIFF into a grid of map tiles. The first constructor gets a text dump of
 * the image's geo keys. decode_items parses its projected corner and centre coordinates, builds a
 * UTM transform from ProjectedCSTypeGeoKey into the shared global_tiff.transform, and converts
 * each corner to latitude/longitude and to the *_google ENL frame. The second constructor takes
 * its corners from a tfw object and expects that transform to be set already. bilinear_mapping
 * must run next: it reads the raster, picks the tile level and sets the pixel scales. Then
 * distribute_to_tiles or distribute_to_tiles2 resamples the raster into tiles, draws them, and
 * collects the filled ones in tilestore for store_tiles to write.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using BitMiracle.LibTiff.Classic;
using GISRecorder2;

namespace CartoTIFF
{
  public class geotiff_format
  {
    /// <summary>
    /// Both keep their -1 defaults when the key line is missing or its value does not parse.
    /// </summary>
    private      int          version               = -1 ;
    private      double       Key_Revision          = -1 ;
    /// <summary>
    /// Stays null unless a ModelPixelScaleTag line is followed by a line with at least two numbers.
    /// </summary>
    private      coord        ModelPixelScale       = null ;
    private      string       GTCitationGeoKey      = "" ;
    private      string       GeogCitationGeoKey    = "" ;
    private      string       GeogAngularUnitsGeoKey = "" ;
    private      string       ProjectedCSTypeGeoKey = "" ;
    private      string       ProjLinearUnitsGeoKey = "" ;
    private      string       GCS                   = "" ;
    private      string       Datum                 = "" ;
    private      string       Ellipsoid             = "" ;
    private      string       Prime_Meridian        = "" ;
    private      bool         showgrid              = false ;

    /// <summary>
    /// Corners and centre in the projected (ENL) frame, as read from the key text or from the tfw
    /// object.
    /// </summary>
    private coord             Upper_Left            = new coord() ;
    private coord             Lower_Left            = new coord() ;
    private coord             Upper_Right           = new coord() ;
    private coord             Lower_Right           = new coord() ;
    private coord             Center                = new coord() ;
    /// <summary>
    /// The same corners converted to WGS84 latitude/longitude through global_tiff.transform.
    /// </summary>
    private EarthCoordinate   ul                    = new EarthCoordinate() ;
    private EarthCoordinate   ll                    = new EarthCoordinate() ;
    private EarthCoordinate   ur                    = new EarthCoordinate() ;
    private EarthCoordinate   lr                    = new EarthCoordinate() ;
    private EarthCoordinate   centre                = new EarthCoordinate() ;
    /// <summary>
    /// The same corners converted from latitude/longitude into the ENL frame of
    /// global_gps.convert_from_LLA_to_ENL_google.
    /// </summary>
    private coord             ulg                   = new coord() ;
    private coord             llg                   = new coord() ;
    private coord             urg                   = new coord() ;
    private coord             lrg                   = new coord() ;
    private coord             centreg               = new coord() ;

    /// <summary>
    /// Filled by bilinear_mapping. raster holds the whole image, border included, as read by
    /// ReadRGBAImage.
    /// </summary>
    private int               imageSize ;
    private int               image_level           = -1 ;
    private int[]             raster ;
    /// <summary>
    /// UTMbox is built from the projected corners and gbox from the *_google corners. The second is
    /// set only in bilinear_mapping.
    /// </summary>
    private rboxrec           UTMbox ;
    private rboxrec           gbox ;

    /// <summary>
    /// Corners of gbox's bounding rectangle in the *_google frame, so they form an axis-aligned
    /// rectangle even when the image corners do not.
    /// </summary>
    private coord             ulgb ;
    private coord             llgb ;
    private coord             urgb ;
    private coord             lrgb ;

    /// <summary>
    /// The bounding-rectangle corners mapped back to the projected frame.
    /// transform_google_pixel_position_to_utm_position interpolates between these four.
    /// </summary>
    private coord             ulgu ;
    private coord             llgu ;
    private coord             urgu ;
    private coord             lrgu ;

    /// <summary>
    /// Tile coordinates snapped outward to tile edges at image_level, so the tile grid covers every
    /// corner of the image.
    /// </summary>
    private TileCoordinate    tul ;
    private TileCoordinate    tll ;
    private TileCoordinate    tur ;
    private TileCoordinate    tlr ;

    /// <summary>
    /// Unsnapped tile locations of the four image corners, as returned by
    /// TileProgram.locationCoord.
    /// </summary>
    private TileCoordinate    tulx ;
    private TileCoordinate    tllx ;
    private TileCoordinate    turx ;
    private TileCoordinate    tlrx ;

    /// <summary>
    /// Latitude/longitude of the snapped tile corners. The next group holds them in the *_google
    /// frame, and tilebox bounds those.
    /// </summary>
    private EarthCoordinate   tule ;
    private EarthCoordinate   tlle ;
    private EarthCoordinate   ture ;
    private EarthCoordinate   tlre ;

    private rboxrec           tilebox ;
    private coord             tulc ;
    private coord             tllc ;
    private coord             turc ;
    private coord             tlrc ;

    /// <summary>
    /// Tiles of the current grid in row-major order, xtiles per row. tilestore is public and
    /// collects every tile that has buffered data.
    /// </summary>
    private TileList          tiles                 = null ;
    public  TileStore         tilestore             = new TileStore() ;

    /// <summary>
    /// metres_per_pixel comes from gbox.get_level. The image_x/image_y values are the size of one
    /// source pixel in projected units.
    /// </summary>
    private double            metres_per_pixel ;
    private double            metres_per_pixel_google ;
    private double            metres_per_pixel_image_x ;
    private double            metres_per_pixel_image_y ;

    private double            wpixels ;
    private double            hpixels ;

    private double            wpixels_max ;
    private double            hpixels_max ;

    /// <summary>
    /// Source image size with the border stripped on both sides. It is set in bilinear_mapping.
    /// </summary>
    private int               width ;
    private int               height ;

    /// <summary>
    /// Size in pixels of the image's own *_google bounding rectangle at the chosen level. The _max
    /// values are the size of the whole tile grid.
    /// </summary>
    private int               target_width ;
    private int               target_height ;

    private int               target_width_max ;
    private int               target_height_max ;

    /// <summary>
    /// Offset in target pixels from the tile grid's top-left corner to the image's top-left corner.
    /// Only distribute_to_tiles uses it.
    /// </summary>
    private Point             grid_offset ;
    private Point             size ;

    /// <summary>
    /// Number of whole tiles across and down, from integer division of the _max sizes by
    /// global.blocksize.
    /// </summary>
    private int               xtiles ;
    private int               ytiles ;

    private int               tile_basex ;
    private int               tile_basey ;

    /// <summary>
    /// Trimmed, non-empty lines of the key dump. All find_string lookups search these in order.
    /// </summary>
    private string[]          items ;
    private string            filename ;
    private List<string>      listitems             = new List<string>() ;
    private preset            pset                  = null ;
    private datum             datum                 = null ;

    /// <summary>
    /// Parses the dump and writes the decoded lines to a ".txt" file beside the image. It then
    /// shows them in a view_keys dialog. When decoding yields nothing, it returns before writing
    /// the file or showing the dialog.
    /// </summary>
    public geotiff_format( string leafname, string output )
    {
      listitems                                 = new List<string>() ;
      // Cleared so a transform left over from an earlier image cannot be used if this one has no
      // usable projection keys.
      global_tiff.transform                     = null ;

      filename = leafname ;
      // The separator is the two-character pair "\r\n". Text split only by '\n' stays on one
      // entry.
      string delim = ""+'\r'+'\n' ;
      string [] p1 = { delim } ;
      items                                 = output.Split( p1, StringSplitOptions.RemoveEmptyEntries ) ;

      for ( int i = 0 ; i < items.Length ; i++ )
      {
        string entry                              = items [ i ] ;
        items [ i ]                               = entry.Trim() ;
      }

      // image_size also rewrites EnumerateTiffTags.txt. decode_items stores the returned size in
      // the size field.
      Point size                          = image_size( leafname ) ;
      listitems                           = decode_items( size ) ;

      if ( listitems.Count == 0 )
        return ;

      // The part after the last '.' is replaced. For example, "C:\maps\a.tif" becomes
      // "C:\maps\a.txt", and a name with no '.' just gets ".txt" appended.
      int posn                            = filename.LastIndexOf( '.' ) ;
      string keyfile                      = ( posn >= 0 ) ? filename.Substring( 0, posn ) : filename ;
      keyfile                             += ".txt" ;
      @global.WriteTextListToFile( keyfile, listitems ) ;

      view_keys f2                        = new view_keys( leafname, listitems ) ;
   
      f2.ShowDialog() ;
    }

    /// <summary>
    /// True when decode_items returned an empty list. That happens when there are no items, or when
    /// no UTM transform could be built from ProjectedCSTypeGeoKey and Center.
    /// </summary>
    public bool no_valid_keys_or_tags
    {
      get
      {
        return listitems.Count == 0 ;
      }
    }

    /// <summary>
    /// Uses global_tiff.transform as it stands, so a transform must already be set before this
    /// runs. valid_corner_count goes up by four without first being reset.
    /// </summary>
    public geotiff_format( string leafname, tfw TFW )
    {
      filename                                   = leafname ;
      EarthCoordinate ec                         = new EarthCoordinate() ;
      // Only the centre's latitude/longitude is set here. Center itself and centreg keep their
      // defaults.
      global_tiff.transform.from_enl_to_wgs84_lla( ref centre, TFW.center ) ;

      Point size                          = image_size( leafname ) ;
    
      Upper_Left                                 = TFW.NW ;
      ec                                         = new EarthCoordinate() ;
      global_tiff.transform.from_enl_to_wgs84_lla( ref ec, Upper_Left ) ;
      ul                                         = new EarthCoordinate( ec ) ;
      ulg                                        = global_gps.convert_from_LLA_to_ENL_google( ul ) ;
      global_tiff.valid_corner_count++;

      Lower_Left                                 = TFW.SW ;
      ec                                         = new EarthCoordinate() ;
      global_tiff.transform.from_enl_to_wgs84_lla( ref ec, Lower_Left ) ;
      ll                                         = new EarthCoordinate( ec ) ;
      llg                                        = global_gps.convert_from_LLA_to_ENL_google( ll ) ;
      EarthCoordinate be                         = global_gps.convert_from_ENL_to_LLA_google( llg ) ;
      global_tiff.valid_corner_count++;
    
      Upper_Right                                = TFW.NE ;
      ec                                         = new EarthCoordinate() ;
      global_tiff.transform.from_enl_to_wgs84_lla( ref ec, Upper_Right ) ;
      ur                                         = new EarthCoordinate( ec ) ;
      urg                                        = global_gps.convert_from_LLA_to_ENL_google( ur ) ;
      global_tiff.valid_corner_count++;
    
      Lower_Right                                = TFW.SE ;
      ec                                         = new EarthCoordinate() ;
      global_tiff.transform.from_enl_to_wgs84_lla( ref ec, Lower_Right ) ;
      lr                                         = new EarthCoordinate( ec ) ;
      lrg                                        = global_gps.convert_from_LLA_to_ENL_google( lr ) ;
      global_tiff.valid_corner_count++;
    
      // UTMbox is built from the tfw corners, so bilinear_mapping can use it as it does after
      // decode_items.
      UTMbox                                     = new rboxrec( Upper_Left, Lower_Left, Upper_Right, Lower_Right ) ;
      double w1                                  = Upper_Right.x - Upper_Left.x ;
      double h1                                  = Upper_Left.y  - Lower_Left.y ;
    }

    /// <summary>
    /// Opens the TIFF with LibTiff and logs every tag set in every directory to
    /// EnumerateTiffTags.txt in the working directory. Along the way it takes the width and height.
    /// If the file cannot be opened, it shows a message and returns (0,0).
    /// </summary>
    private Point image_size( string fileName )
    {
      Point size                                = new Point( 0,0 ) ;

      using ( Tiff image = Tiff.Open( fileName,"r" ) )
      {
        if ( image == null )
        {
          MessageBox.Show( "Could not open incoming image" ) ;
          return size ;
        }

        using ( StreamWriter sw = new StreamWriter( "EnumerateTiffTags.txt" ) )
        {
          sw.AutoFlush                = true ;

          short dircount              = image.NumberOfDirectories() ;

          for ( short i = 0 ; i < dircount ; i++ )
          {
            if ( i != 0 )
              sw.WriteLine( "---------------------------------" ) ;

            // Each directory is selected in turn, so IMAGEWIDTH/IMAGELENGTH from a later page
            // overwrite those of an earlier one.
            image.SetDirectory( i ) ;

            sw.WriteLine( "Image {0}, page {1} has following tags set:\n",fileName,i ) ;

            // Probes every tag number from 0 to 65534. GetField can throw for numbers it does not
            // handle, and the empty catch skips those tags.
            for ( ushort tval = 0 ; tval < 65535 ; tval++ )
            {
              try
              {

                TiffTag tag             = (TiffTag) tval ;
                FieldValue[] value      = image.GetField( tag ) ;

                if ( value != null )
                {
                  for ( int j = 0 ; j < value.Length ; j++ )
                  {
                    // The match is on the enum's name. If a field has several values, the last one
                    // sets the size.
                    if ( tag.ToString() == "IMAGEWIDTH" )
                      size.X            = value [ j ].ToInt() ;
                    if ( tag.ToString() == "IMAGELENGTH" )
                      size.Y            = value [ j ].ToInt() ;

                    sw.WriteLine( "{0}",tag.ToString() ) ;
                    sw.WriteLine( "{0} : {1}", (value [ j ].Value).GetType().ToString(), value[j].ToString() ) ;
                  }
                  sw.WriteLine() ;
                }
              }
              catch { }
            }
          }
        }
        image.Close() ;
      }

      return size ;
    }

    /// <summary>
    /// Returns the first item that contains key anywhere in it, or "" if none does. Because it is a
    /// substring match, "Center" also matches a line such as "Center2 ...", and the earliest
    /// matching line wins.
    /// </summary>
    String find_string( string key )
    {
      foreach( string item in items)
      {
        if ( item.IndexOf( key ) >= 0 )
        {
          return item ;
        }
      }
      
      return "" ;
    }

    /// <summary>
    /// Same substring search as find_string, but it returns the item's index, or -1 when nothing
    /// matches.
    /// </summary>
    int find_string_index( string key )
    {
      int location                              = -1 ;

      for(int key_loc=0;key_loc < items.Length;key_loc++)
      {
        string item                             = items [ key_loc ] ;

        if ( item.IndexOf( key ) >= 0 )
        {
          return key_loc ;
        }
      }
      
      return -1 ;
    }

    /// <summary>
    /// Returns the trimmed text after the first ':'. For example, "Version: 1" gives "1". Returns
    /// "" when there is no colon.
    /// </summary>
    private string find_string_after_colon( string input )
    {
      string output                             = "" ;  
      int location                              = input.IndexOf( ':' ) ;

      if ( location < 0 )
        return output ;

      try
      {
        string first                            = input.Substring( location+1 ) ;
        output                                  = first.Trim() ;
      }
      catch
      {
        output                                  = "" ;
      }

      return output ;
    }

    /// <summary>
    /// Returns the trimmed text between the first '(' and the first ')'. For example, "Center
    /// (100.5, 200.25)" gives "100.5, 200.25". Returns "" if either bracket is missing or ')' comes
    /// first.
    /// </summary>
    private string find_string_in_brackets( string input )
    {
      string output                             = "" ;  
      int location_lb                           = input.IndexOf( '(' ) ;
      int location_rb                           = input.IndexOf( ')' ) ;

      if ( ( location_lb < 0 ) || ( location_rb < 0 ) || ( location_rb <= location_lb ) )
        return output ;

      try
      {
        string first                            = input.Substring( location_lb + 1, location_rb - location_lb - 1 ) ;
        output                                  = first.Trim() ;
      }
      catch
      {
        output                                  = "" ;
      }

      return output ;
    }

    private string decode_to_string( string input )
    {
      string part                               = find_string_after_colon( input ) ;
    
      return part ;
    }

    /// <summary>
    /// Returns int.MinValue when the text after the colon is not a valid integer. Callers test for
    /// that value.
    /// </summary>
    private int decode_to_integer( string input )
    {
      string part                               = find_string_after_colon( input ) ;
      int output                                = ( global.isvalidint( part ) ) ? global.getint( part ) : int.MinValue ;
    
      return output ;
    }

    /// <summary>
    /// Returns NaN when the text after the colon is not a valid double. Callers test with
    /// double.IsNaN.
    /// </summary>
    private double decode_to_double( string input )
    {
      string part                               = find_string_after_colon( input ) ;
      double output                             = ( global.isvaliddouble( part ) ) ? global.getdouble( part ) : double.NaN ;
    
      return output ;
    }
    
    /// <summary>
    /// Parses the first bracketed group as a coordinate. With three or more comma parts it uses the
    /// first three. With exactly two, z is 0. It returns null for one part or any part that is not
    /// a number.
    /// </summary>
    private coord decode_to_coordinate( string input )
    {
      string part                               = find_string_in_brackets( input ) ;
      coord output                              = null ;

      if ( part.Length > 0 )
      {
        string [] pair                          = part.Split( ',' ) ;

        if ( pair.Length >= 3 )
        {
          if ( global.isvaliddouble( pair [ 0 ] ) && global.isvaliddouble( pair [ 1 ] ) && global.isvaliddouble( pair [ 2 ] ) ) 
          {
            double x                      = global.getdouble( pair [ 0 ] ) ; 
            double y                      = global.getdouble( pair [ 1 ] ) ; 
            double z                      = global.getdouble( pair [ 2 ] ) ; 
            output                        = new coord( x, y, z ) ;
          }
        }
        else if ( pair.Length == 2 )
        {
          if ( global.isvaliddouble( pair [ 0 ] ) && global.isvaliddouble( pair [ 1 ] ) ) 
          {
            double x                      = global.getdouble( pair [ 0 ] ) ; 
            double y                      = global.getdouble( pair [ 1 ] ) ; 
            double z                      = 0.0 ;
            output                        = new coord( x, y, z ) ;
          }
        }
      }

      return output ;
    }

    /// <summary>
    /// Fills the key fields from items. If no transform results, it returns an empty list.
    /// Otherwise it converts each corner found and returns every original item followed by the
    /// derived lines: corner lat/lon values and six span values.
    /// </summary>
    public List<string> decode_items( Point size )
    {
      this.size                                 = size ;
      hemisphere hh                             = hemisphere.north ;

      global_tiff.transform                     = null ;
      List<string> output                       = new List<string>() ;

      // An empty dump gives an empty list, which no_valid_keys_or_tags reports as true.
      if ( items.Length == 0 )
        return output ;
          
      int key_loc ;

      string entry ;

      if ( ( entry = find_string( "Version" ) ).Length > 0 )
      {
        int part                                = decode_to_integer( entry ) ;

        if ( part != int.MinValue )
          version                               = part ;
      }

      if ( ( entry = find_string( "Key_Revision" ) ).Length > 0 )
      {
        double part                             = decode_to_double( entry ) ;

        if ( !double.IsNaN( part ) )
          Key_Revision                          = part ;
      }

      if ( ( key_loc = find_string_index( "ModelPixelScaleTag" ) ) >= 0 )
      {
        // The scale values are on the line after the tag name, separated by spaces. Only the first
        // two are kept, and both must parse.
        string sss                              = items [ key_loc + 1 ] ;

        string [ ] p1                           = { " " } ;   
        string [ ] SScale                       = sss.Split( p1, StringSplitOptions.RemoveEmptyEntries ) ;
        int count                               = SScale.Length ;

        if ( count >= 2 )
        {
          if ( global.isvaliddouble( SScale[ 0 ] ) )
          {
            double value_1                      = global.getdouble( SScale[ 0 ] ) ;
            if ( global.isvaliddouble( SScale[ 1 ] ) )
            {
              double value_2                    = global.getdouble( SScale[ 1 ] ) ;
              ModelPixelScale                   = new coord( value_1, value_2, 0.0 ) ;
            }
          }
        }
      }

      // The transform is built only when both a ProjectedCSTypeGeoKey line and a Center line
      // exist. Center is needed because decode_UTM_zone converts it.
      if ( ( entry = find_string( "ProjectedCSTypeGeoKey" ) ).Length > 0 )
      {
        ProjectedCSTypeGeoKey               = find_string_after_colon( entry ) ;

        string fff                            = find_string( "Center" ) ;
        if ( fff.Length > 0 )
        {
          Center                            = decode_to_coordinate( fff ) ;
          global_tiff.transform             = decode_UTM_zone( ProjectedCSTypeGeoKey, Center ) ;
        }
        else
          global_tiff.transform              = null ;
      }

      string kk ;
    
      // Without a transform none of the corner conversions below can run, so decoding stops with
      // an empty result.
      if ( global_tiff.transform == null )
        return output ;

      if ( ( entry = find_string( "GTCitationGeoKey" ) ).Length > 0 )
      {
        GTCitationGeoKey                    = find_string_after_colon( entry ) ;
      }

      if ( ( entry = find_string( "GeogCitationGeoKey" ) ).Length > 0 )
      {
        GeogCitationGeoKey                  = find_string_after_colon( entry ) ;
      }

      if ( ( entry = find_string( "GeogAngularUnitsGeoKey" ) ).Length > 0 )
      {
        GeogAngularUnitsGeoKey              = find_string_after_colon( entry ) ;
      }

      if ( ( entry = find_string( "ProjectedCSTypeGeoKey" ) ).Length > 0 )
      {
        ProjectedCSTypeGeoKey               = find_string_after_colon( entry ) ;
      }

      if ( ( entry = find_string( "ProjLinearUnitsGeoKey" ) ).Length > 0 )
      {
        ProjLinearUnitsGeoKey               = find_string_after_colon( entry ) ;
      }

      if ( ( entry = find_string( "GCS" ) ).Length > 0 )
      {
        GCS                                 = find_string_after_colon( entry ) ;
      }

      if ( ( entry = find_string( "Datum" ) ).Length > 0 )
      {
        Datum                               = find_string_after_colon( entry ) ;
      }

      if ( ( entry = find_string( "Ellipsoid" ) ).Length > 0 )
      {
        Ellipsoid                           = find_string_after_colon( entry ) ;
      }

      if ( ( entry = find_string( "Prime_Meridian" ) ).Length > 0 )
      {
        Prime_Meridian                      = find_string_after_colon( entry ) ;
      }

      // Reset before the four corner blocks, and each corner found adds one. A missing corner
      // keeps its earlier value.
      global_tiff.valid_corner_count             = 0;

      string sss1 ;

      // Each corner block follows the same steps: parse the bracketed projected coordinate,
      // convert it to WGS84 lat/lon, convert that to the *_google frame, and report the lat/lon
      // line.
      if ( ( entry = find_string( "Upper Left" ) ).Length > 0 )
      {
        Upper_Left                          = decode_to_coordinate( entry ) ;
      
        EarthCoordinate temp                = new EarthCoordinate() ;
        global_tiff.transform.from_enl_to_wgs84_lla( ref temp, Upper_Left ) ;
        ul                                  = new EarthCoordinate( temp ) ;
        ulg                                 = global_gps.convert_from_LLA_to_ENL_google( ul ) ;

        kk                                  = "Upper Left Earth coordinate: "+ul.CSVoutputLatLonDec ;
        sss1                                = "Upper Left GOOGLE          : "+ulg.CSVoutput ;
        output.Add( kk ) ;
        global_tiff.valid_corner_count++;
      }

      if ( ( entry = find_string( "Lower Left" ) ).Length > 0 )
      {
        Lower_Left                          = decode_to_coordinate( entry ) ;

        EarthCoordinate temp                = new EarthCoordinate() ;
        global_tiff.transform.from_enl_to_wgs84_lla( ref temp, Lower_Left ) ;
        ll                                  = new EarthCoordinate( temp ) ;
        llg                                 = global_gps.convert_from_LLA_to_ENL_google( ll ) ;
        EarthCoordinate xxx                 = global_gps.convert_from_ENL_to_LLA_google( llg ) ;

        kk                                  = "Lower Left Earth coordinate: "+ll.CSVoutputLatLonDec ;
        sss1                                = "Lower Left GOOGLE          : "+llg.CSVoutput ;
        output.Add( kk ) ;
        global_tiff.valid_corner_count++;
      }

      if ( ( entry = find_string( "Upper Right" ) ).Length > 0 )
      {
        Upper_Right                         = decode_to_coordinate( entry ) ;

        EarthCoordinate temp                = new EarthCoordinate() ;
        global_tiff.transform.from_enl_to_wgs84_lla( ref temp, Upper_Right ) ;
        ur                                  = new EarthCoordinate( temp ) ;
        urg                                 = global_gps.convert_from_LLA_to_ENL_google( ur ) ;

        kk                                  = "Upper Right Earth coordinate: "+ur.CSVoutputLatLonDec ;
        sss1                                = "Upper Right GOOGLE          : "+urg.CSVoutput ;
        output.Add( kk ) ;
        global_tiff.valid_corner_count++;
      }

      if ( ( entry = find_string( "Lower Right" ) ).Length > 0 )
      {
        Lower_Right                         = decode_to_coordinate( entry ) ;

        EarthCoordinate temp                = new EarthCoordinate() ;
        global_tiff.transform.from_enl_to_wgs84_lla( ref temp, Lower_Right ) ;
        lr                                  = new EarthCoordinate( temp ) ;
        lrg                                 = global_gps.convert_from_LLA_to_ENL_google( lr ) ;

        kk                                  = "Lower Right Earth coordinate: "+lr.CSVoutputLatLonDec ;
        sss1                                = "Lower Right GOOGLE          : "+lrg.CSVoutput ;
        output.Add( kk ) ;
        global_tiff.valid_corner_count++;
      }

      if ( ( entry = find_string( "Center" ) ).Length > 0 )
      {
        // Center is parsed again here. cg and ce are a round trip through UTM_to_Google and
        // Google_to_UTM. Only centre and centreg are stored.
        Center                              = decode_to_coordinate( entry ) ;

        coord cg                            = UTM_to_Google( Center ) ;
        coord ce                            = Google_to_UTM( cg ) ;

        EarthCoordinate temp               = new EarthCoordinate() ;
        global_tiff.transform.from_enl_to_wgs84_lla( ref temp, Center ) ;
        centre                              = new EarthCoordinate( temp ) ;
        centreg                             = global_gps.convert_from_LLA_to_ENL_google( centre ) ;

        string cce                          = "Center ENL   coordinate: "+Center.CSVoutput ;
        string cbe                          = "Center2 ENL coordinate: "+ce.CSVoutput ;
        kk                                  = "Center Earth coordinate: " +centre.CSVoutputLatLonDec ;
        sss1                                = "Center Earth GOOGLE          : "+centreg.CSVoutput ;
        string sssq                         = "Center Earth GOOGLE2         : "+cg.CSVoutput ;
      }
      
      // The spans compare the projected extent with the *_google extent. For example, wd is
      // Upper_Right.x minus Upper_Left.x, while broad is the same difference taken on the
      // converted corners.
      UTMbox                                = new rboxrec( Upper_Left, Lower_Left, Upper_Right, Lower_Right ) ;
      double wd                             = Upper_Right.x - Upper_Left.x ;
      double hd                             = Upper_Left.y  - Lower_Left.y ;
      double broad                          = urg.x - ulg.x ;
      double tall                           = ulg.y - llg.y ;
      double botwd                          = lrg.x - llg.x ;
      double altwd                          = urg.y - lrg.y ;

      output.Add( "Original    x span: " + wd.ToString("F3") ) ;
      output.Add( "Original    y span: " + hd.ToString("F3") ) ;
      output.Add( "Transformed upper x span: " + broad.ToString( "F3" ) ) ;
      output.Add( "Transformed lower x span: " + botwd.ToString( "F3" ) ) ;
      output.Add( "Transformed left  y span: " + tall.ToString( "F3" ) ) ;
      output.Add( "Transformed right y span: " + altwd.ToString( "F3" ) ) ;

      // The raw items come first so the key file and dialog show the full dump, followed by the
      // derived lines.
      List<string> allitems                     = new List<string>() ;

      foreach ( string itm in items )
      {
        kk                                  = itm ;
        allitems.Add( kk ) ;
      }
      allitems.AddRange( output ) ;

      return allitems ;
    }

    /// <summary>
    /// Converts *_google ENL to lat/lon with global_gps, then to the projected frame with
    /// global_tiff.transform. That transform must be non-null.
    /// </summary>
    public coord Google_to_UTM( coord google )
    {
      EarthCoordinate ecg                       = global_gps.convert_from_ENL_to_LLA_google( google ) ;
      EarthCoordinate wgs                       = new EarthCoordinate( ecg ) ;
      coord ret                                 = new coord() ;

      global_tiff.transform.from_wgs84_lla_to_enl( wgs, ref ret ) ;

      return ret ;
    }

    /// <summary>
    /// The reverse path: projected frame to WGS84 lat/lon through global_tiff.transform, then
    /// lat/lon to *_google ENL.
    /// </summary>
    public coord UTM_to_Google( coord utm )
    {
      EarthCoordinate wgs84                     = new EarthCoordinate() ;

      global_tiff.transform.from_enl_to_wgs84_lla( ref wgs84, utm ) ;
      return global_gps.convert_from_LLA_to_ENL_google( wgs84 ) ;
    }

    /// <summary>
    /// Builds a WGS84 UTM transform from the zone named in the key, or returns null when the key is
    /// empty, lacks "UTM" or '_', or has no leading zone digits in its last part.
    /// </summary>
    public Transforms decode_UTM_zone( string ProjectedCSTypeGeoKey, coord center )
    {
      if ( ProjectedCSTypeGeoKey.Length == 0 )
        return null ;

      int where                                 = ProjectedCSTypeGeoKey.IndexOf( "UTM" ) ;
      if ( where < 0 )
        return null ;

      // The zone is read from the leading digits of the last '_' part. For example, a part
      // "30N" gives zone 30, north, and "9N" gives zone 9, north. Any 'S' in that part gives
      // south.
      string [ ] splitter                       = ProjectedCSTypeGeoKey.Split( '_' ) ;

      if ( splitter.Length < 2 )
        return null ;

      for(int boost=0; boost < splitter.Length; boost++ )
      {
        splitter [ boost ]                      = splitter [ boost ].Trim() ;
      }
      string last                               = splitter [ splitter.Length - 1 ] ;
      
      hemisphere x;
      if ( last.IndexOf('S') >= 0 )
        x                                       = hemisphere.south ;
      else
        x                                       = hemisphere.north ;

      int zonedigits                            = 0 ;
      while ( ( zonedigits < last.Length ) && char.IsDigit( last [ zonedigits ] ) )
        zonedigits++ ;
      string zonepart                           = last.Substring( 0, zonedigits ) ;
      if ( !global.isvalidint( zonepart ) )
        return null ;

      int zone                                  = global.getint( zonepart ) ;
      // The segment letter passed is 'N' for the north hemisphere and 'M' for the south.
      int index                                 = x == hemisphere.north ? preset.GetSegmentIndex( 'N' ) : preset.GetSegmentIndex( 'M' ) ;

      preset ps                                 = new preset( ProjectedCSTypeGeoKey ) ;
      datum ds                                  = global_gps.DefineWGS84Ellipsoid() ;

      ps.zone                                   = zone ;
      ps.segment                                = index ;
      ps.ptype                                  = projectiontype.UNIVERSAL_TRANSVERSE_MERCATOR ;
      ps.initialise_preset() ;
      // The transform is created before center is converted, because the conversion needs it.
      // GetUTMData then updates ps from that location, and the preset is initialised a second
      // time.
      Transforms trans                          = new Transforms( ps, ds ) ;

      EarthCoordinate p                         = new EarthCoordinate() ;

      trans.from_enl_to_wgs84_lla( ref p, center ) ;
      global_gps.GetUTMData( p, ref ps ) ;
      ps.initialise_preset() ;
     
      return trans ;
    }

    /// <summary>
    /// getSample method.
    /// </summary>
    /// <param name="x">
    /// A System.Int32 value.
    /// </param>
    /// <param name="y">
    /// A System.Int32 value.
    /// </param>
    /// <param name="raster">
    /// A System.Int32[] value.
    /// </param>
    /// <param name="width">
    /// A System.Int32 value.
    /// </param>
    /// <param name="height">
    /// A System.Int32 value.
    /// </param>
    /// <returns>
    /// A System.Drawing.Color value.
    /// </returns>
    private static Color getSample(int x, int y, int[] raster, int width, int height)
    {
      try
      {
        // ReadRGBAImage stores rows bottom-up, so y is flipped to count from the top. For example,
        // with width 100 and height 50, pixel (3,0) is at index 49*100+3 = 4903.
        int index                = ( height - y - 1 ) * width + x ;
        int rr                   = (int) Tiff.GetR( raster [ index ] ) ;
        int gg                   = (int) Tiff.GetG( raster [ index ] ) ;
        int bb                   = (int) Tiff.GetB( raster [ index ] ) ;

        return Color.FromArgb( rr, gg, bb ) ;
      }
      catch( Exception )
      {
        // An index outside the raster throws, and the sample becomes white.
        return Color.White ;
      }
    }

    /// <summary>
    /// Maps a pixel of the target rectangle (target_width by target_height) to a source image
    /// pixel. It interpolates the projected position between the four ulgu..lrgu corners, rejects
    /// points outside UTMbox, and scales the position along the ulgu→urgu and ulgu→llgu spans to
    /// the image size.
    /// </summary>
    private bool transform_google_pixel_position_to_utm_position( int ix, int iy, int actualwidth, int actualheight,
                                                               int targetwidth, int targetheight, out Point kl )
    {

      kl                            = new Point( 0, 0 ) ;
      // Normalised to 0..1. For example, ix 50 of targetwidth 200 gives 0.25.
      double xprime                 = (double) ix / targetwidth ;
      double yprime                 = (double) iy / targetheight ;
      double xoutput                = global_tiff.bilinit_normalized( ulgu.x, urgu.x, llgu.x, lrgu.x, xprime, yprime ) ;
      double youtput                = global_tiff.bilinit_normalized( ulgu.y, urgu.y, llgu.y, lrgu.y, xprime, yprime ) ;
      coord tp                      = new coord( xoutput, youtput, 0.0 ) ;

      if ( !( UTMbox.is_coord_inside_box( tp ) ) )
        return false ;

      // For example, an xoutput halfway between ulgu.x and urgu.x gives 0.5, which becomes pixel
      // 500 for an actualwidth of 1000.
      xprime                        = ( xoutput - ulgu.x ) / ( urgu.x - ulgu.x ) ;
      xprime                        = Math.Round( xprime * actualwidth ) ;
     
      yprime                        = ( youtput - ulgu.y ) / ( llgu.y - ulgu.y ) ;
      yprime                        = Math.Round( yprime * actualheight ) ;
      kl                            = new Point( (int) xprime, (int) yprime ) ;
      return true ;
    }

    /// <summary>
    /// Prepares everything the tile passes need. It builds the *_google box and its projected
    /// corners, loads the raster, strips the border, picks the tile level and computes the pixel
    /// scales. It must run before either distribute method.
    /// </summary>
    public void bilinear_mapping( ProgressBar progress, PictureBox pimage, TextBox textbox_level,
                                  int level_decrease )
    {
      gbox                            = new rboxrec( ulg, llg, urg, lrg ) ;

      ulgb                            = new coord( gbox.left, gbox.top, 0.0 ) ;
      llgb                            = new coord( gbox.left, gbox.bottom, 0.0 ) ;
      urgb                            = new coord( gbox.right, gbox.top, 0.0 ) ;
      lrgb                            = new coord( gbox.right, gbox.bottom, 0.0 ) ;
    
      // These back-projections feed the bilinear interpolation in
      // transform_google_pixel_position_to_utm_position.
      ulgu                            = Google_to_UTM( ulgb ) ;
      llgu                            = Google_to_UTM( llgb ) ;
      urgu                            = Google_to_UTM( urgb ) ;
      lrgu                            = Google_to_UTM( lrgb ) ;

      using ( Tiff image              = Tiff.Open( filename, "r" ) )
      {
        if ( image == null )
        {
          MessageBox.Show( "Could not open incoming image" ) ;
          return ;
        }

        FieldValue[] value            = image.GetField( TiffTag.IMAGEWIDTH ) ;
        width                         = value [ 0 ].ToInt();

        value                         = image.GetField( TiffTag.IMAGELENGTH ) ;
        height                        = value [ 0 ].ToInt();

        imageSize                     = height * width ;  
        // One int per pixel, border included. getSample indexes it with the full bordered size.
        raster                        = new int [ imageSize ];

        if ( !image.ReadRGBAImage( width, height, raster ) )
        {
          MessageBox.Show( "Could not read image" ) ;
          return ;
        }

        // For example, an image 1000 pixels wide with borderx 10 becomes 980. width and height
        // exclude the border from here on.
        width                         = width - 2 * global_tiff.borderx ;
        height                        = height - 2 * global_tiff.bordery ;
    
        // get_level returns a level and sets metres_per_pixel through the out parameter.
        // level_decrease lowers it, so a returned 15 with a decrease of 1 gives level 14.
        image_level                   = - level_decrease + gbox.get_level( out metres_per_pixel, width, height ) ;
        textbox_level.Text            = image_level.ToString() ;
        textbox_level.Invalidate() ;
    
        metres_per_pixel_image_x      = UTMbox.Width / width ;
        metres_per_pixel_image_y      = UTMbox.Height / height ;
    
        // For example, a gbox 5000 m wide at 2.5 m per pixel gives 2000 pixels across.
        wpixels                       = gbox.Width / metres_per_pixel ;
        hpixels                       = gbox.Height / metres_per_pixel ;

        target_width                  = (int) Math.Round( wpixels ) ;
        target_height                 = (int) Math.Round( hpixels ) ;
        textbox_level.Text            = image_level.ToString() ;
        textbox_level.Invalidate() ;
      }
    }

    /// <summary>
    /// Replaces any earlier tiles with a fresh row-major set of xtiles by ytiles. Integer division
    /// drops a partial tile at the edge, so 1100 pixels with a blocksize of 256 gives 4 tiles.
    /// </summary>
    public void prepare_tile_bitmaps()
    {
      xtiles                        = target_width_max / global.blocksize ;
      ytiles                        = target_height_max / global.blocksize ;

      if ( tiles != null )
        tiles.clear_tiles() ;

      tiles                         = new TileList() ;

      for ( int y = 0 ; y < ytiles ; y++ )
      {
        for ( int x = 0 ; x < xtiles ; x++ )
        {
          // The tile at grid (x,y) gets column x + tul.lower_column and row y + tul.lower_row. The
          // level and 4 are passed as they stand.
          int ctrow                 = x + tul.lower_column ;
          int ctcol                 = y + tul.lower_row ;
          Tile tile                 = new Tile( image_level, ctrow, ctcol, 4 ) ;

          tiles.Add( tile ) ;
        }
      }
    }

    public void destroy_tile_bitmaps()
    {
      if ( tiles != null )
        tiles.clear_tiles() ;
    }

    /// <summary>
    /// Writes one pixel of the whole grid into its tile. For example, with blocksize 256, tx 300
    /// and ty 10 go to tile 1 at pixel (44,10). Pixels past xtiles columns or past the last tile
    /// are dropped.
    /// </summary>
    private void poke_tile( int tx, int ty, Color col )
    {
      int ix                        = tx / global.blocksize ;
      int iy                        = tx % global.blocksize ;
      int jx                        = ty / global.blocksize ;
      int jy                        = ty % global.blocksize ;
      int tnum                      = jx * xtiles + ix ;

      if ( ( ix < xtiles ) && ( tnum < tiles.Count ) )
      {
        tiles [ tnum ].SetPixel( iy, jy, col ) ;
      }
    }

    /// <summary>
    /// Snaps the image corners to a tile grid at image_level and sizes that grid at
    /// metres_per_pixel. It then fills each grid pixel from the raster through the bilinear
    /// mapping, shifted by grid_offset, before drawing and storing the tiles.
    /// </summary>
    public void distribute_to_tiles( ProgressBar progress, PictureBox pimage )
    {
      tulx                          = TileProgram.locationCoord( ul.lat, ul.lon, image_level ) ;
      tllx                          = TileProgram.locationCoord( ll.lat, ll.lon, image_level ) ;
      turx                          = TileProgram.locationCoord( ur.lat, ur.lon, image_level ) ;
      tlrx                          = TileProgram.locationCoord( lr.lat, lr.lon, image_level ) ;
    
      int ncols                     = turx.upper_column - tulx.lower_column ;
      int nrows                     = tllx.upper_row   - tulx.lower_row ;
      int ntiles                    = ncols * nrows ;

      // Each corner takes the tile edge on its own outer side (lower or upper column and row), so
      // the snapped box encloses the image.
      tul                           = new TileCoordinate( tulx.lower_column, tulx.lower_row, image_level ) ;
      tll                           = new TileCoordinate( tllx.lower_column, tllx.upper_row, image_level ) ;
      tur                           = new TileCoordinate( turx.upper_column, turx.lower_row, image_level ) ;
      tlr                           = new TileCoordinate( tlrx.upper_column, tlrx.upper_row, image_level ) ;
    
      tule                          = new EarthCoordinate( tul ) ;
      tulc                          = global_gps.convert_from_LLA_to_ENL_google( tule ) ;
      tlle                          = new EarthCoordinate( tll ) ;
      tllc                          = global_gps.convert_from_LLA_to_ENL_google( tlle ) ;
      ture                          = new EarthCoordinate( tur ) ;
      turc                          = global_gps.convert_from_LLA_to_ENL_google( ture ) ;
      tlre                          = new EarthCoordinate( tlr ) ;
      tlrc                          = global_gps.convert_from_LLA_to_ENL_google( tlre ) ;
      tilebox                       = new rboxrec( tulc, tllc, turc, tlrc ) ;
    
      wpixels_max                   = tilebox.Width / metres_per_pixel ;   
      hpixels_max                   = tilebox.Height / metres_per_pixel ;

      target_width_max              = (int) Math.Round( wpixels_max ) ;
      target_height_max             = (int) Math.Round( hpixels_max ) ;
    
      // For example, if the image box starts 250 m right of the grid's left edge at 2.5 m per
      // pixel, grid_offset.X is 100.
      coord withchange              = new coord( ulgb.x - tulc.x, tulc.y - ulgb.y, 0.0 ) ;
      withchange.x                  = Math.Round( withchange.x / metres_per_pixel ) ;
      withchange.y                  = Math.Round( withchange.y / metres_per_pixel ) ;
      grid_offset                   = new Point( (int) withchange.x, (int) withchange.y ) ;

      // prepare_tile_bitmaps must run after target_width_max/height_max are set, because xtiles
      // and ytiles come from them.
      prepare_tile_bitmaps() ;

      tile_basex                    = (int) tul.column ;
      tile_basey                    = (int) tul.row ;

      progress.Maximum              = target_height_max   ;
      progress.Step                 = 1 ;
      progress.Value                = 0 ;

      Color cc ;
      
      for ( int iy = 0 ; iy < target_height_max ; iy++ )
      {
        // sx/sy are positions inside the image's own target rectangle. A row with sy outside
        // 0..height-1 skips its inner loop entirely, and those tile pixels are not written.
        int sy                      = iy - grid_offset.Y ;

        for ( int ix = 0 ; ( ix < target_width_max ) && ( sy >= 0 ) && ( sy < height ) ; ix++ ) 
        {
          int sx                    = ix - grid_offset.X ;

          if ( ( sx >= 0 ) && ( sx < width ) )
          {
            Point kl                = new Point( 0, 0 ) ;

            if ( transform_google_pixel_position_to_utm_position( sx, sy, width, height, target_width, target_height, out kl ) )
            {
              cc                    = getSample( kl.X + global_tiff.borderx, kl.Y + global_tiff.bordery, raster,
                                                 width + 2 * global_tiff.borderx, height + 2 * global_tiff.bordery ) ;
            }
            else
            {
              cc                    = Color.White ;
            }

            poke_tile( ix, iy, cc ) ;
          }

          progress.Value            = iy ;
        }
      }
      
      progress.Value                = 0 ;

      // The bitmaps are converted to memory streams before draw_tiles_in_picturebox checks
      // bufferlength. destroy_tile_bitmaps runs last.
      tiles.convert_bitmap_to_memorystream() ;
      draw_tiles_in_picturebox( pimage ) ;
      destroy_tile_bitmaps() ;
    }

    /// <summary>
    /// The second resampling pass, without grid_offset or the bilinear corners. Its scale makes the
    /// grid exactly blocksize pixels per tile. Each grid pixel's *_google position is projected
    /// back to the source image through Upper_Left and the image pixel size. It uses raster, width,
    /// height, image_level and the image scales from bilinear_mapping.
    /// </summary>
    public void distribute_to_tiles2( ProgressBar progress, PictureBox pimage )
    {
      tulx                          = TileProgram.locationCoord( ul.lat, ul.lon, image_level ) ;
      tllx                          = TileProgram.locationCoord( ll.lat, ll.lon, image_level ) ;
      turx                          = TileProgram.locationCoord( ur.lat, ur.lon, image_level ) ;
      tlrx                          = TileProgram.locationCoord( lr.lat, lr.lon, image_level ) ;
    
      int ncols                     = turx.upper_column - tulx.lower_column ;
      int nrows                     = tllx.upper_row   - tulx.lower_row ;
      int ntiles                    = ncols * nrows ;


      tul                           = new TileCoordinate( tulx.lower_column, tulx.lower_row, image_level ) ;
      tll                           = new TileCoordinate( tllx.lower_column, tllx.upper_row, image_level ) ;
      tur                           = new TileCoordinate( turx.upper_column, turx.lower_row, image_level ) ;
      tlr                           = new TileCoordinate( tlrx.upper_column, tlrx.upper_row, image_level ) ;
    
      tule                          = new EarthCoordinate( tul ) ;
      tulc                          = global_gps.convert_from_LLA_to_ENL_google( tule ) ;
      tlle                          = new EarthCoordinate( tll ) ;
      tllc                          = global_gps.convert_from_LLA_to_ENL_google( tlle ) ;
      ture                          = new EarthCoordinate( tur ) ;
      turc                          = global_gps.convert_from_LLA_to_ENL_google( ture ) ;
      tlre                          = new EarthCoordinate( tlr ) ;
      tlrc                          = global_gps.convert_from_LLA_to_ENL_google( tlre ) ;
      tilebox                       = new rboxrec( tulc, tllc, turc, tlrc ) ;
    
      // Dividing by columns times blocksize makes wpixels_max a whole number of tiles. For
      // example, 3 columns at blocksize 256 gives 768 pixels.
      metres_per_pixel_google       = tilebox.Width  / ( ( tur.upper_column  - tul.lower_column ) * global.blocksize ) ;
      double mpg_vert               = tilebox.Height / ( ( tll.upper_row     - tul.lower_row ) * global.blocksize ) ;
      wpixels_max                   = tilebox.Width / metres_per_pixel_google ;   
      hpixels_max                   = tilebox.Height / mpg_vert ;
    
      target_width_max              = (int) Math.Round( wpixels_max ) ;
      target_height_max             = (int) Math.Round( hpixels_max ) ;
    
      prepare_tile_bitmaps() ;

      progress.Maximum                                         = target_height_max - 1 ;
      progress.Step                                            = 1 ;
      progress.Value                                           = 0 ;

      Color cc ;
      int wb                                                   = width + 2 * global_tiff.borderx ;
      int hb                                                   = height + 2 * global_tiff.bordery ;

      for ( int iy = 0 ; iy < target_height_max ; iy++ )
      {
        double dy                           = mpg_vert * iy ;

        for ( int ix = 0 ; ix < target_width_max ; ix++ ) 
        {
          double dx                         = metres_per_pixel_google * ix ;
          // y decreases going down the grid, so dy is subtracted from the top edge.
          coord gc                          = new coord( tulc.x + dx, tulc.y - dy, 0.0 ) ;
          coord enl                         = Google_to_UTM( gc ) ;
          coord delt                        = new coord( enl.x - Upper_Left.x, Upper_Left.y - enl.y, 0.0 ) ;
          Point pic                         = new Point( 0, 0 ) ;
          // For example, 150 m right of Upper_Left at 0.5 m per source pixel is pixel 300, and
          // borderx is added to that.
          pic.X                             = (int) Math.Round( delt.x / metres_per_pixel_image_x ) ;
          pic.Y                             = (int) Math.Round( delt.y / metres_per_pixel_image_y ) ;
          pic.X                             = pic.X + global_tiff.borderx ;
          pic.Y                             = pic.Y + global_tiff.bordery ;

          // Positions outside the bordered raster become white instead of being read.
          if ( ( pic.X >= 0 ) && ( pic.X < wb ) &&
             ( pic.Y >= 0 ) && ( pic.Y < hb ) )
          {
            cc                              = getSample( pic.X, pic.Y, raster, wb, hb ) ;
          }
          else
          {
            cc                              = Color.White ;
          }

          poke_tile( ix, iy, cc ) ;
        }

        progress.Value                      = iy ;
      }

      progress.Value                        = 0;

      tiles.convert_bitmap_to_memorystream() ;
      draw_tiles_in_picturebox( pimage ) ;
      destroy_tile_bitmaps() ;
    }


    /// <summary>
    /// Composes all tiles into one bitmap of the grid's size. Tile j goes at ((j %
    /// xtiles)·blocksize, (j / xtiles)·blocksize). Optional yellow lines mark tile edges, and the
    /// result is shown in pimage.
    /// </summary>
    public void draw_tiles_in_picturebox( PictureBox pimage )
    {
      Bitmap tbits                          = new Bitmap( target_width_max, target_height_max ) ;

      for ( int j = 0 ; j < tiles.Count ; j++ )
      {
        int ix                              = j % xtiles ;
        int iy                              = j / xtiles ;
        int kx                              = ix * global.blocksize ;
        int ky                              = iy * global.blocksize ;

        tiles [ j ].DrawTile( tbits, new Point( kx, ky ) ) ;
      }

      if ( showgrid )
      {
        Pen p                               = new Pen( Color.Yellow ) ;
        int scx                             = 0 ;
        int ecx                             = xtiles * global.blocksize ;
        int scy                             = 0 ;
        int ecy                             = ytiles * global.blocksize ;
        using ( Graphics chiltern           = Graphics.FromImage( tbits ) )
        {
          for ( int i = 0 ; i < xtiles ; i++ )
          {
            int sx                          = i * global.blocksize ;
            chiltern.DrawLine( p, sx, scy, sx, ecy ) ;
          }
          for ( int i = 0 ; i < ytiles ; i++ )
          {
            int sy                          = i * global.blocksize ;
            chiltern.DrawLine( p, scx, sy, ecx, sy ) ;
          }
        }
        p.Dispose() ;
      }
      // An exception while assigning the image is ignored, so drawing problems do not stop the
      // tiles from being collected below.
      try
      {
        pimage.Image                        = (Image)tbits ;
      }
      catch ( Exception )
      {
      }
      
      // Only tiles with buffered data are added. Each call appends the current tiles to
      // tilestore.tlist again.
      foreach ( Tile t in tiles )
      {
        if ( t.bufferlength > 0 )
          tilestore.tlist.Add( t ) ;
      }
    }

    public void dispose()
    {
      destroy_tile_bitmaps() ;
    }

    /// <summary>
    /// Changes only the grid flag and redraws from the current tiles.
    /// </summary>
    public void show_grid( bool show, PictureBox pimage )
    {
      showgrid                          = show ;
      draw_tiles_in_picturebox( pimage ) ;
    }

    /// <summary>
    /// Writes tilestore to a ".tiles" file named after the image. For example, "a.tif" gives
    /// "a.tiles". With no filename it returns true without writing. On a write failure it restores
    /// the cursor and returns false.
    /// </summary>
    public bool store_tiles()
    {
      if ( filename.Length == 0 )
        return true ;

      string delete_path                        = filename ;
      int dpos                                  = delete_path.LastIndexOf( '.' ) ;

      // The test is dpos > 0, so a name whose only '.' is its first character keeps its whole
      // name.
      if ( dpos > 0 )
      {
        delete_path                             = delete_path.Substring( 0, dpos ) ;
      }
      delete_path                               += ".tiles" ;

      Cursor.Current                            = Cursors.WaitCursor ;
      Cursor.Show() ;
      
      // centre is recorded as the tile set's home coordinate before writing.
      tilestore.homeearthcoord                  = centre ; 
      if ( !tilestore.write_tile_set( delete_path ) )
      {
        Cursor.Current                          = Cursors.Default ;
        Cursor.Hide() ;
        return false ;
      }
    
      Cursor.Current                            = Cursors.Default ;
      Cursor.Hide() ;

      MessageBox.Show( "Tiles have been successfully saved in the file: " + delete_path ) ;

      return true ;
    }
  }
}
