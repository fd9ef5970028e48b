/*
 * Defines an entity keyed by the pair ID and Language, each marked with EntityKeyProperty, and
 * holding a nullable Translation. CreateSys_Message sets both key parts, and the setters report
 * each change to the ObjectContext change tracker.
 */
namespace NORLENIA.Data.Models
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName = "VDCCMS4Model", Name = "Sys_Message")]
    public class Sys_Message : EntityObject
    {
        /// <summary>
        /// CreateSys_Message(3, null) does not throw. _Language already starts null, so the
        /// equality check skips SetValidValue and Language stays null.
        /// </summary>
        public static Sys_Message CreateSys_Message(int id, string language)
        {
            Sys_Message sys_Message = new Sys_Message();
            sys_Message.ID = id;
            sys_Message.Language = language;
            return sys_Message;
        }

        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public int ID
        {
            get { return _ID; }
            set
            {
                if (_ID != value)
                {
                    ReportPropertyChanging("ID");
                    _ID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ID");
                }
            }
        }
        private int _ID;

        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public string Language
        {
            get { return _Language; }
            set
            {
                if (_Language != value)
                {
                    ReportPropertyChanging("Language");
                    // Here false makes SetValidValue reject null, unlike the nullable strings.
                    // This call runs only when the new value differs from the current one.
                    _Language = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("Language");
                }
            }
        }
        private string _Language;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Translation
        {
            get { return _Translation; }
            set
            {
                // Translation accepts null through the true argument and is reported on every
                // assignment, even when the value is unchanged.
                ReportPropertyChanging("Translation");
                _Translation = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Translation");
            }
        }
        private string _Translation;
    }
}
