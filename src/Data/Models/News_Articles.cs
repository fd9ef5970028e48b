/*
 * Defines the Entity Framework entity for one article row: an int key, a culture id, text and
 * image fields, menu, category, status and order numbers, a view counter, an approval flag, three
 * user Guids and four dates. Every setter writes through StructuralObject.SetValidValue between
 * ReportPropertyChanging and ReportPropertyChanged, and only the key setter first skips equal
 * values. DataContract with IsReference keeps shared references intact when the entity is
 * serialized.
 */
namespace NORLENIA.Data.Models
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    /// <summary>
    /// Entity Framework entity for one article of a menu and category, in one culture.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName = "VDCCMS4Model", Name = "News_Articles")]
    public class News_Articles : EntityObject
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public int ArticleID
        {
            get { return _ArticleID; }
            set
            {
                // Equal values skip the reports, because EF refuses to change the key of an
                // article it already tracks.
                if (_ArticleID != value)
                {
                    ReportPropertyChanging("ArticleID");
                    _ArticleID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ArticleID");
                }
            }
        }
        private int _ArticleID;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string CultureId
        {
            get { return _CultureId; }
            set
            {
                // Reported even when the new value equals the old, unlike ArticleID.
                ReportPropertyChanging("CultureId");
                // true lets null pass; with false, SetValidValue would throw for null.
                _CultureId = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CultureId");
            }
        }
        private string _CultureId;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Title
        {
            get { return _Title; }
            set
            {
                // Nullable in the mapping, so an article row can be saved without a title.
                ReportPropertyChanging("Title");
                _Title = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Title");
            }
        }
        private string _Title;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Description
        {
            get { return _Description; }
            set
            {
                // Separate from Content; both are nullable strings stored as given.
                ReportPropertyChanging("Description");
                _Description = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Description");
            }
        }
        private string _Description;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Content
        {
            get { return _Content; }
            set
            {
                ReportPropertyChanging("Content");
                _Content = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Content");
            }
        }
        private string _Content;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string MessageOfAuthor
        {
            get { return _MessageOfAuthor; }
            set
            {
                ReportPropertyChanging("MessageOfAuthor");
                _MessageOfAuthor = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MessageOfAuthor");
            }
        }
        private string _MessageOfAuthor;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string ImageUrl
        {
            get { return _ImageUrl; }
            set
            {
                ReportPropertyChanging("ImageUrl");
                _ImageUrl = StructuralObject.SetValidValue(value, true);
                // The class keeps whatever is assigned, with no check of its form.
                ReportPropertyChanged("ImageUrl");
            }
        }
        private string _ImageUrl;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string ImageDescription
        {
            get { return _ImageDescription; }
            set
            {
                ReportPropertyChanging("ImageDescription");
                _ImageDescription = StructuralObject.SetValidValue(value, true);
                // Kept beside ImageUrl but set and reported on its own, so changing the image does
                // not touch it.
                ReportPropertyChanged("ImageDescription");
            }
        }
        private string _ImageDescription;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Target
        {
            get { return _Target; }
            set
            {
                ReportPropertyChanging("Target");
                _Target = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Target");
            }
        }
        private string _Target;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<int> MenuID
        {
            get { return _MenuID; }
            set
            {
                ReportPropertyChanging("MenuID");
                _MenuID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("MenuID");
            }
        }
        private Nullable<int> _MenuID;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<int> CateID
        {
            get { return _CateID; }
            set
            {
                ReportPropertyChanging("CateID");
                _CateID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CateID");
            }
        }
        private Nullable<int> _CateID;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<int> StatusID
        {
            get { return _StatusID; }
            set
            {
                ReportPropertyChanging("StatusID");
                // SetValidValue on a Nullable<int> returns it unchanged, so no range check
                // happens.
                _StatusID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("StatusID");
            }
        }
        private Nullable<int> _StatusID;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<int> OrderId
        {
            get { return _OrderId; }
            set
            {
                ReportPropertyChanging("OrderId");
                _OrderId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("OrderId");
            }
        }
        private Nullable<int> _OrderId;

        /// <summary>
        /// IsNullable = false and a plain int, so every row has a count; a new instance starts at
        /// 0.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public int ViewCount
        {
            get { return _ViewCount; }
            set
            {
                // An increment such as ViewCount++ goes through this setter and is tracked as a
                // change.
                ReportPropertyChanging("ViewCount");
                _ViewCount = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ViewCount");
            }
        }
        private int _ViewCount;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<bool> IsApproved
        {
            get { return _IsApproved; }
            set
            {
                ReportPropertyChanging("IsApproved");
                _IsApproved = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsApproved");
            }
        }
        private Nullable<bool> _IsApproved;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public Guid AddedBy
        {
            get { return _AddedBy; }
            set
            {
                ReportPropertyChanging("AddedBy");
                _AddedBy = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AddedBy");
            }
        }
        private Guid _AddedBy;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<Guid> ModifiedBy
        {
            get { return _ModifiedBy; }
            set
            {
                ReportPropertyChanging("ModifiedBy");
                _ModifiedBy = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ModifiedBy");
            }
        }
        private Nullable<Guid> _ModifiedBy;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<Guid> PublishedBy
        {
            get { return _PublishedBy; }
            set
            {
                ReportPropertyChanging("PublishedBy");
                _PublishedBy = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PublishedBy");
            }
        }
        private Nullable<Guid> _PublishedBy;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<DateTime> AddedDate
        {
            get { return _AddedDate; }
            set
            {
                ReportPropertyChanging("AddedDate");
                _AddedDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("AddedDate");
            }
        }
        private Nullable<DateTime> _AddedDate;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<DateTime> UpdatedDate
        {
            get { return _UpdatedDate; }
            set
            {
                // Nothing here sets UpdatedDate when other fields change; the setter only records
                // what the caller assigns.
                ReportPropertyChanging("UpdatedDate");
                _UpdatedDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UpdatedDate");
            }
        }
        private Nullable<DateTime> _UpdatedDate;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<DateTime> ReleaseDate
        {
            get { return _ReleaseDate; }
            set
            {
                ReportPropertyChanging("ReleaseDate");
                _ReleaseDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ReleaseDate");
            }
        }
        private Nullable<DateTime> _ReleaseDate;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<DateTime> ExpireDate
        {
            get { return _ExpireDate; }
            set
            {
                ReportPropertyChanging("ExpireDate");
                _ExpireDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ExpireDate");
            }
        }
        private Nullable<DateTime> _ExpireDate;
    }
}
