/*
 * Defines the Entity Framework entity for one product row with a string key, an optional title and
 * a deleted flag; ExtendedVDCCMS4Entities serves these rows through its Products set.
 */
namespace NORLENIA.Data.Models
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    /// <summary>
    /// Entity Framework entity for one product of the back office's product screen.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName = "VDCCMS4Model", Name = "Product")]
    public class Product : EntityObject
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public string ProductID
        {
            get { return _ProductID; }
            set
            {
                // String != compares text, so assigning an equal ProductID skips the reports that
                // EF would reject on a tracked entity.
                if (_ProductID != value)
                {
                    ReportPropertyChanging("ProductID");
                    // false makes SetValidValue throw a ConstraintException for null, since the
                    // key cannot be null.
                    _ProductID = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("ProductID");
                }
            }
        }
        private string _ProductID;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Title
        {
            get { return _Title; }
            set
            {
                ReportPropertyChanging("Title");
                _Title = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Title");
            }
        }
        private string _Title;

        /// <summary>
        /// Non-nullable bool, so a new product starts with IsDeleted false until it is set.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = false)]
        [DataMember()]
        public bool IsDeleted
        {
            get { return _IsDeleted; }
            set
            {
                ReportPropertyChanging("IsDeleted");
                _IsDeleted = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsDeleted");
            }
        }
        private bool _IsDeleted;
    }
}
