// Stand-in for an Entity Framework 4 store provider for SQLite: no package that can be had here
// is an EF4 (System.Data.Entity) provider for SQLite. This file holds the provider services and
// the provider manifest (the store types the SSDL may name).
using System;
using System.Data;
using System.Data.Common;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;
using System.IO;
using System.Text;
using System.Xml;
using Mono.Data.Sqlite;

namespace Stubs.Sqlite
{
    /// <summary>EF's entry point into the provider: manifest and command definitions.</summary>
    public sealed class SqliteProviderServices : DbProviderServices
    {
        public static readonly SqliteProviderServices Instance = new SqliteProviderServices();

        /// <summary>The only manifest token; the SSDL says ProviderManifestToken="sqlite".</summary>
        public const string Token = "sqlite";

        private SqliteProviderServices() { }

        /// <summary>
        /// The connection is not looked at: every connection gets the one token.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) { return Token; }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            // Any token, not only Token, gets this same manifest; no token is refused.
            return SqliteProviderManifest.Instance;
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            if (commandTree == null) throw new ArgumentNullException("commandTree");
            var sql = SqliteSqlGenerator.Generate(commandTree);
            var inner = new SqliteCommand(sql.Text);
            foreach (var p in sql.Parameters) inner.Parameters.Add(p);
            if (Environment.GetEnvironmentVariable("STUBS_SQLITE_TRACE") != null)
                Console.Error.WriteLine("Stubs.Sqlite SQL: " + sql.Text);
            return CreateCommandDefinition(new SqliteEfCommand(inner, sql.ColumnTypes));
        }

        /// <summary>Builds a parameter whose DbType follows the EDM primitive type.</summary>
        internal static SqliteParameter CreateParameter(string name, TypeUsage type, object value)
        {
            var p = new SqliteParameter(name, DbTypeOf(type));
            p.Value = value ?? DBNull.Value;
            return p;
        }

        internal static DbType DbTypeOf(TypeUsage type)
        {
            var pt = type == null ? null : type.EdmType as PrimitiveType;
            if (pt == null) return DbType.String;
            switch (pt.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Binary: return DbType.Binary;
                case PrimitiveTypeKind.Boolean: return DbType.Boolean;
                case PrimitiveTypeKind.Byte: return DbType.Byte;
                case PrimitiveTypeKind.SByte: return DbType.SByte;
                case PrimitiveTypeKind.Int16: return DbType.Int16;
                case PrimitiveTypeKind.Int32: return DbType.Int32;
                case PrimitiveTypeKind.Int64: return DbType.Int64;
                case PrimitiveTypeKind.Single: return DbType.Single;
                case PrimitiveTypeKind.Double: return DbType.Double;
                case PrimitiveTypeKind.Decimal: return DbType.Decimal;
                case PrimitiveTypeKind.DateTime: return DbType.DateTime;
                case PrimitiveTypeKind.DateTimeOffset: return DbType.DateTimeOffset;
                case PrimitiveTypeKind.Time: return DbType.Time;
                case PrimitiveTypeKind.Guid: return DbType.Guid;
                default: return DbType.String;
            }
        }
    }

    /// <summary>
    /// The store types: int, bigint, smallint, tinyint, bit, nvarchar, varchar, nchar, char, ntext,
    /// text, datetime, date, uniqueidentifier, float, real, decimal, numeric, money, varbinary,
    /// image, blob. SSDL properties must use these names.
    /// </summary>
    internal sealed class SqliteProviderManifest : DbXmlEnabledProviderManifest
    {
        public static readonly SqliteProviderManifest Instance = new SqliteProviderManifest();

        private const string Xml = @"<?xml version='1.0' encoding='utf-8'?>
<ProviderManifest Namespace='SQLite' xmlns='http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'>
  <Types>
    <Type Name='int' PrimitiveTypeKind='Int32' />
    <Type Name='integer' PrimitiveTypeKind='Int64' />
    <Type Name='bigint' PrimitiveTypeKind='Int64' />
    <Type Name='smallint' PrimitiveTypeKind='Int16' />
    <Type Name='tinyint' PrimitiveTypeKind='Byte' />
    <Type Name='bit' PrimitiveTypeKind='Boolean' />
    <Type Name='float' PrimitiveTypeKind='Double' />
    <Type Name='real' PrimitiveTypeKind='Single' />
    <Type Name='datetime' PrimitiveTypeKind='DateTime'><FacetDescriptions><Precision DefaultValue='3' Constant='true' /></FacetDescriptions></Type>
    <Type Name='date' PrimitiveTypeKind='DateTime'><FacetDescriptions><Precision DefaultValue='3' Constant='true' /></FacetDescriptions></Type>
    <Type Name='uniqueidentifier' PrimitiveTypeKind='Guid' />
    <Type Name='decimal' PrimitiveTypeKind='Decimal'><FacetDescriptions><Precision Minimum='1' Maximum='38' DefaultValue='18' Constant='false' /><Scale Minimum='0' Maximum='38' DefaultValue='0' Constant='false' /></FacetDescriptions></Type>
    <Type Name='numeric' PrimitiveTypeKind='Decimal'><FacetDescriptions><Precision Minimum='1' Maximum='38' DefaultValue='18' Constant='false' /><Scale Minimum='0' Maximum='38' DefaultValue='0' Constant='false' /></FacetDescriptions></Type>
    <Type Name='money' PrimitiveTypeKind='Decimal'><FacetDescriptions><Precision DefaultValue='19' Constant='true' /><Scale DefaultValue='4' Constant='true' /></FacetDescriptions></Type>
    <Type Name='nvarchar' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength Minimum='1' Maximum='4000' DefaultValue='4000' Constant='false' /><Unicode DefaultValue='true' Constant='true' /><FixedLength DefaultValue='false' Constant='true' /></FacetDescriptions></Type>
    <Type Name='varchar' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength Minimum='1' Maximum='8000' DefaultValue='8000' Constant='false' /><Unicode DefaultValue='false' Constant='true' /><FixedLength DefaultValue='false' Constant='true' /></FacetDescriptions></Type>
    <Type Name='nchar' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength Minimum='1' Maximum='4000' DefaultValue='1' Constant='false' /><Unicode DefaultValue='true' Constant='true' /><FixedLength DefaultValue='true' Constant='true' /></FacetDescriptions></Type>
    <Type Name='char' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength Minimum='1' Maximum='8000' DefaultValue='1' Constant='false' /><Unicode DefaultValue='false' Constant='true' /><FixedLength DefaultValue='true' Constant='true' /></FacetDescriptions></Type>
    <Type Name='ntext' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength DefaultValue='1073741823' Constant='true' /><Unicode DefaultValue='true' Constant='true' /><FixedLength DefaultValue='false' Constant='true' /></FacetDescriptions></Type>
    <Type Name='text' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength DefaultValue='2147483647' Constant='true' /><Unicode DefaultValue='false' Constant='true' /><FixedLength DefaultValue='false' Constant='true' /></FacetDescriptions></Type>
    <Type Name='varbinary' PrimitiveTypeKind='Binary'><FacetDescriptions><MaxLength Minimum='1' Maximum='8000' DefaultValue='8000' Constant='false' /><FixedLength DefaultValue='false' Constant='true' /></FacetDescriptions></Type>
    <Type Name='image' PrimitiveTypeKind='Binary'><FacetDescriptions><MaxLength DefaultValue='2147483647' Constant='true' /><FixedLength DefaultValue='false' Constant='true' /></FacetDescriptions></Type>
    <Type Name='blob' PrimitiveTypeKind='Binary'><FacetDescriptions><MaxLength DefaultValue='2147483647' Constant='true' /><FixedLength DefaultValue='false' Constant='true' /></FacetDescriptions></Type>
  </Types>
</ProviderManifest>";

        private SqliteProviderManifest() : base(XmlReader.Create(new StringReader(Xml))) { }

        public override bool SupportsEscapingLikeArgument(out char escapeCharacter)
        {
            // The escape is fixed at '~', so EscapeLikeArgument turns 50%_off into 50~%~_off and a
            // lone ~ into ~~.
            escapeCharacter = '~';
            return true;
        }

        public override string EscapeLikeArgument(string argument)
        {
            var sb = new StringBuilder(argument.Length);
            foreach (var c in argument)
            {
                if (c == '~' || c == '%' || c == '_') sb.Append('~');
                sb.Append(c);
            }
            return sb.ToString();
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            // Every information type throws, including the store schema definition and mapping
            // that EF asks for to read a database's schema, so that reading is not available here.
            throw new ProviderIncompatibleException("Stubs.Sqlite provides no " + informationType + ".");
        }

        /// <summary>Store type (SSDL) to EDM type (CSDL), keeping the facets that matter.</summary>
        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var name = storeType.EdmType.Name.ToLowerInvariant();
            PrimitiveType edm;
            if (!StoreTypeNameToEdmPrimitiveType.TryGetValue(name, out edm))
                throw new ArgumentException("Stubs.Sqlite: unknown store type " + name);
            switch (edm.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.String:
                    {
                        // Unicode and fixed length come from the name alone, whatever facets the
                        // store type carries: nvarchar, nchar and ntext are Unicode, and only
                        // nchar and char are fixed length.
                        bool unicode = name.StartsWith("n");
                        bool fixedLen = name == "nchar" || name == "char";
                        Facet f;
                        // text and ntext, and any MaxLength that is missing or unbounded, give a
                        // string with no maximum length.
                        if (name == "ntext" || name == "text" ||
                            !storeType.Facets.TryGetValue("MaxLength", false, out f) || f.IsUnbounded || f.Value == null)
                            return TypeUsage.CreateStringTypeUsage(edm, unicode, fixedLen);
                        return TypeUsage.CreateStringTypeUsage(edm, unicode, fixedLen, (int)f.Value);
                    }
                case PrimitiveTypeKind.Binary:
                    {
                        Facet f;
                        // Only varbinary keeps a MaxLength. image and blob always come back
                        // unbounded, and no binary type is fixed length.
                        if (name != "varbinary" || !storeType.Facets.TryGetValue("MaxLength", false, out f) || f.IsUnbounded || f.Value == null)
                            return TypeUsage.CreateBinaryTypeUsage(edm, false);
                        return TypeUsage.CreateBinaryTypeUsage(edm, false, (int)f.Value);
                    }
                case PrimitiveTypeKind.Decimal:
                    {
                        Facet p, s;
                        if (storeType.Facets.TryGetValue("Precision", false, out p) && storeType.Facets.TryGetValue("Scale", false, out s)
                            && p.Value != null && s.Value != null && !p.IsUnbounded && !s.IsUnbounded)
                            return TypeUsage.CreateDecimalTypeUsage(edm, (byte)p.Value, (byte)s.Value);
                        return TypeUsage.CreateDecimalTypeUsage(edm);
                    }
                case PrimitiveTypeKind.DateTime:
                    // DateTime precision is left unset here, not taken from the manifest's
                    // Precision of 3.
                    return TypeUsage.CreateDateTimeTypeUsage(edm, null);
                default:
                    return TypeUsage.CreateDefaultTypeUsage(edm);
            }
        }

        /// <summary>EDM type to store type, for parameters and casts.</summary>
        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var pt = edmType.EdmType as PrimitiveType;
            if (pt == null) throw new ArgumentException("Stubs.Sqlite: not a primitive type: " + edmType);
            string name;
            switch (pt.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: name = "bit"; break;
                case PrimitiveTypeKind.Byte: name = "tinyint"; break;
                case PrimitiveTypeKind.Int16: name = "smallint"; break;
                case PrimitiveTypeKind.Int32: name = "int"; break;
                case PrimitiveTypeKind.Int64: name = "bigint"; break;
                case PrimitiveTypeKind.Single: name = "real"; break;
                case PrimitiveTypeKind.Double: name = "float"; break;
                case PrimitiveTypeKind.Decimal: name = "decimal"; break;
                case PrimitiveTypeKind.DateTime: name = "datetime"; break;
                case PrimitiveTypeKind.Guid: name = "uniqueidentifier"; break;
                case PrimitiveTypeKind.Binary: name = "blob"; break;
                // String maps to ntext and Binary to blob whatever MaxLength, Unicode or
                // FixedLength the EDM type has. SByte, Time, DateTimeOffset and any other kind not
                // listed throw NotSupportedException.
                case PrimitiveTypeKind.String: name = "ntext"; break;
                default: throw new NotSupportedException("Stubs.Sqlite: no store type for " + pt.PrimitiveTypeKind);
            }
            var store = StoreTypeNameToStorePrimitiveType[name];
            switch (pt.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.String: return TypeUsage.CreateStringTypeUsage(store, true, false);
                case PrimitiveTypeKind.Binary: return TypeUsage.CreateBinaryTypeUsage(store, false);
                case PrimitiveTypeKind.Decimal:
                    {
                        Facet p, s;
                        if (edmType.Facets.TryGetValue("Precision", false, out p) && edmType.Facets.TryGetValue("Scale", false, out s)
                            && p.Value != null && s.Value != null && !p.IsUnbounded && !s.IsUnbounded)
                            return TypeUsage.CreateDecimalTypeUsage(store, (byte)p.Value, (byte)s.Value);
                        return TypeUsage.CreateDecimalTypeUsage(store, 18, 0);
                    }
                case PrimitiveTypeKind.DateTime: return TypeUsage.CreateDateTimeTypeUsage(store, null);
                default: return TypeUsage.CreateDefaultTypeUsage(store);
            }
        }
    }
}
