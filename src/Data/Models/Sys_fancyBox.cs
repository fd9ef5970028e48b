/*
 * Defines an entity mapped to Sys_fancyBox, with a lowercase int key named id, nullable strings
 * Name, ImageUrl, Content and LinkUrl, and a nullable IsShow flag. CreateSys_fancyBox sets only
 * the key. Every setter writes its private field between ReportPropertyChanging and
 * ReportPropertyChanged, so an ObjectContext tracking the instance records the edit.
 */
namespace NORLENIA.Data.Models
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName = "VDCCMS4Model", Name = "Sys_fancyBox")]
    public class Sys_fancyBox : EntityObject
    {
        /// <summary>
        /// The new instance has every non-key property null. Passing 0 leaves id at its default
        /// without notifications, since the setter skips an unchanged value.
        /// </summary>
        public static Sys_fancyBox CreateSys_fancyBox(int id)
        {
            Sys_fancyBox sys_fancyBox = new Sys_fancyBox();
            sys_fancyBox.id = id;
            return sys_fancyBox;
        }

        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public int id
        {
            get { return _id; }
            set
            {
                // The name strings passed to ReportPropertyChanging and ReportPropertyChanged must
                // match the property name exactly, lowercase id included. The equality check means
                // the same value is never reported twice in a row.
                if (_id != value)
                {
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        private int _id;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Name
        {
            get { return _Name; }
            set
            {
                ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Name");
            }
        }
        private string _Name;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string ImageUrl
        {
            get { return _ImageUrl; }
            set
            {
                ReportPropertyChanging("ImageUrl");
                _ImageUrl = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ImageUrl");
            }
        }
        private string _ImageUrl;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Content
        {
            get { return _Content; }
            set
            {
                // Content is a nullable string stored as given, with no length or format check in
                // the setter; the true argument to SetValidValue only decides whether null is
                // allowed.
                ReportPropertyChanging("Content");
                _Content = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Content");
            }
        }
        private string _Content;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string LinkUrl
        {
            get { return _LinkUrl; }
            set
            {
                ReportPropertyChanging("LinkUrl");
                _LinkUrl = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("LinkUrl");
            }
        }
        private string _LinkUrl;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<bool> IsShow
        {
            get { return _IsShow; }
            set
            {
                ReportPropertyChanging("IsShow");
                // This is a nullable bool, so readers see true, false or null. Like the other
                // non-key setters, it reports even an unchanged assignment.
                _IsShow = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsShow");
            }
        }
        private Nullable<bool> _IsShow;
    }
}
