/*
 * Defines the Entity Framework entity for one marketing image: an int key, nullable text fields,
 * an optional order number and an optional status, each setter reporting its change to the
 * context.
 */
namespace NORLENIA.Data.Models
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    /// <summary>
    /// Entity Framework entity for one marketing image of the media page.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName = "VDCCMS4Model", Name = "ImageMaketing")]
    public class ImageMaketing : EntityObject
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public int Id
        {
            get { return _Id; }
            set
            {
                // Only a different value is reported, so reassigning the current key of a tracked
                // image does not trip EF's refusal to change keys.
                if (_Id != value)
                {
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                }
            }
        }
        /// <summary>
        /// Assign Id, not this field, or the context never learns of the change.
        /// </summary>
        private int _Id;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Title
        {
            get { return _Title; }
            set
            {
                ReportPropertyChanging("Title");
                // Passing true accepts null, as the mapping's IsNullable = true allows.
                _Title = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Title");
            }
        }
        private string _Title;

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
        /// <summary>
        /// Free text; nothing in the class checks its form.
        /// </summary>
        private string _ImageUrl;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Description
        {
            get { return _Description; }
            set
            {
                ReportPropertyChanging("Description");
                _Description = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Description");
            }
        }
        private string _Description;

        /// <summary>
        /// Nullable, so any code sorting images by OrderID has to deal with rows where it is null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<int> OrderID
        {
            get { return _OrderID; }
            set
            {
                ReportPropertyChanging("OrderID");
                _OrderID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("OrderID");
            }
        }
        private Nullable<int> _OrderID;

        /// <summary>
        /// Nullable&lt;bool&gt;: null, false and true are three distinct stored states.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<bool> Status
        {
            get { return _Status; }
            set
            {
                // Reported on every assignment, even of the current value.
                ReportPropertyChanging("Status");
                _Status = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Status");
            }
        }
        private Nullable<bool> _Status;
    }
}
