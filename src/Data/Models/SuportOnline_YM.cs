/*
 * Defines an entity mapped to SuportOnline_YM, with an int Id key set by CreateSuportOnline_YM. It
 * also holds nullable strings for YM, Description, DescriptionEn and NickType, a nullable OrderId
 * and a nullable Status. Every setter wraps its write in ReportPropertyChanging and
 * ReportPropertyChanged, so an ObjectContext tracking the instance sees each assignment.
 */
namespace NORLENIA.Data.Models
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName = "VDCCMS4Model", Name = "SuportOnline_YM")]
    public class SuportOnline_YM : EntityObject
    {
        /// <summary>
        /// The factory fills only Id, and the other six properties stay null until they are
        /// assigned or loaded. CreateSuportOnline_YM(0) leaves Id at its default without raising
        /// change events, because the setter skips equal values.
        /// </summary>
        public static SuportOnline_YM CreateSuportOnline_YM(int id)
        {
            SuportOnline_YM suportOnline_YM = new SuportOnline_YM();
            suportOnline_YM.Id = id;
            return suportOnline_YM;
        }

        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public int Id
        {
            get { return _Id; }
            set
            {
                // Only this key property compares before reporting, so a repeated assignment of
                // the same Id never reaches the change tracker.
                if (_Id != value)
                {
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                }
            }
        }
        private int _Id;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string YM
        {
            get { return _YM; }
            set
            {
                ReportPropertyChanging("YM");
                _YM = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("YM");
            }
        }
        private string _YM;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Description
        {
            get { return _Description; }
            set
            {
                // Description and DescriptionEn are separate columns with identical setters;
                // nothing here copies one into the other or falls back from one to the other.
                ReportPropertyChanging("Description");
                _Description = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Description");
            }
        }
        private string _Description;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string DescriptionEn
        {
            get { return _DescriptionEn; }
            set
            {
                ReportPropertyChanging("DescriptionEn");
                _DescriptionEn = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("DescriptionEn");
            }
        }
        private string _DescriptionEn;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<int> OrderId
        {
            get { return _OrderId; }
            set
            {
                ReportPropertyChanging("OrderId");
                // This is a nullable int, so null is a valid stored value and OrderId can be
                // absent even on rows the context loads.
                _OrderId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("OrderId");
            }
        }
        private Nullable<int> _OrderId;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<bool> Status
        {
            get { return _Status; }
            set
            {
                ReportPropertyChanging("Status");
                // Status is a nullable bool, so it holds true, false or null, and a null reaches
                // callers unchanged.
                _Status = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Status");
            }
        }
        private Nullable<bool> _Status;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string NickType
        {
            get { return _NickType; }
            set
            {
                ReportPropertyChanging("NickType");
                _NickType = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("NickType");
            }
        }
        private string _NickType;
    }
}
