/*
 * Defines the Entity Framework entity for one contact-form message, whose scalar setters report
 * each change to the ObjectContext before and after writing the backing field; DataContract with
 * IsReference keeps shared references intact when serialized.
 */
namespace NORLENIA.Data.Models
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    /// <summary>
    /// Entity Framework entity for one message sent from the contact form.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName = "VDCCMS4Model", Name = "BoxMail")]
    public class BoxMail : EntityObject
    {
        /// <summary>
        /// The key setter reports only a real change, because EF refuses key changes on a tracked
        /// entity; assigning the same id is therefore harmless.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public int id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        /// <summary>
        /// Backing field: assign through id so the context tracks the change.
        /// </summary>
        private int _id;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Ten
        {
            get { return _Ten; }
            set
            {
                // Non-key setters report every assignment, equal value or not.
                ReportPropertyChanging("Ten");
                // The true argument lets null through, matching IsNullable = true in the mapping;
                // the other string properties here do the same.
                _Ten = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Ten");
            }
        }
        private string _Ten;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Email
        {
            get { return _Email; }
            set
            {
                ReportPropertyChanging("Email");
                _Email = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Email");
            }
        }
        private string _Email;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string DienThoai
        {
            get { return _DienThoai; }
            set
            {
                ReportPropertyChanging("DienThoai");
                _DienThoai = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("DienThoai");
            }
        }
        private string _DienThoai;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string NoiDung
        {
            get { return _NoiDung; }
            set
            {
                ReportPropertyChanging("NoiDung");
                _NoiDung = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("NoiDung");
            }
        }
        private string _NoiDung;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string NguoiNhan
        {
            get { return _NguoiNhan; }
            set
            {
                ReportPropertyChanging("NguoiNhan");
                _NguoiNhan = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("NguoiNhan");
            }
        }
        private string _NguoiNhan;

        /// <summary>
        /// Nullable, so besides true and false it may be null, and code reading it must handle
        /// that.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<bool> view
        {
            get { return _view; }
            set
            {
                ReportPropertyChanging("view");
                // SetValidValue on a Nullable<bool> performs no check and returns the value as
                // given.
                _view = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("view");
            }
        }
        private Nullable<bool> _view;

        /// <summary>
        /// Nullable and filled by nothing in this class, so a new row keeps null unless the caller
        /// sets it.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<DateTime> CreateDate
        {
            get { return _CreateDate; }
            set
            {
                ReportPropertyChanging("CreateDate");
                _CreateDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("CreateDate");
            }
        }
        private Nullable<DateTime> _CreateDate;
    }
}
