// Stand-in for the EGIS.ShapeFileLib shapefile library, which is not served here: the members the
// program calls, handing the writing of .shp, .shx and .dbf on to NetTopologySuite.IO.Esri.Shapefile.
using System.Collections.ObjectModel;
using System.IO;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;
using Esri = NetTopologySuite.IO.Esri;

namespace EGIS.ShapeFileLib
{
    public enum ShapeType { PolyLine }

    public enum DbfFieldType { Character }

    public struct DbfFieldDesc
    {
        public string FieldName;
        public DbfFieldType FieldType;
        public int FieldLength;
    }

    public struct PointD
    {
        public double X;
        public double Y;
    }

    public class ShapeFileWriter
    {
        private ShapefileWriter _writer;
        private readonly DbfCharacterField[] _fields;

        private ShapeFileWriter(string path, DbfFieldDesc[] fields)
        {
            _fields = new DbfCharacterField[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                // A column whose values are all empty comes with length 0, which a dBASE field can't have.
                _fields[i] = new DbfCharacterField(fields[i].FieldName, System.Math.Max(fields[i].FieldLength, 1));
            }
            _writer = Esri.Shapefile.OpenWrite(path, new ShapefileWriterOptions(Esri.ShapeType.PolyLine, _fields));
        }

        /// <summary>Creates folder/baseName.shp, .shx and .dbf with the given character fields.</summary>
        public static ShapeFileWriter CreateWriter(string folder, string baseName, ShapeType shapeType, DbfFieldDesc[] fields)
        {
            return new ShapeFileWriter(Path.Combine(folder, baseName + ".shp"), fields);
        }

        /// <summary>Writes one record: each part a line through its points, taken at this call.</summary>
        public void AddRecord(ReadOnlyCollection<PointD[]> parts, string[] values)
        {
            var lines = new LineString[parts.Count];
            for (int p = 0; p < parts.Count; p++)
            {
                var coordinates = new Coordinate[parts[p].Length];
                for (int i = 0; i < coordinates.Length; i++) coordinates[i] = new Coordinate(parts[p][i].X, parts[p][i].Y);
                lines[p] = new LineString(coordinates);
            }
            _writer.Geometry = new MultiLineString(lines);
            for (int i = 0; i < _fields.Length; i++) _fields[i].StringValue = values[i];
            _writer.Write();
        }

        public void Close()
        {
            if (_writer != null) _writer.Dispose();
            _writer = null;
        }
    }
}
