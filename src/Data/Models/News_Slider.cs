/*
 * Defines an entity mapped to News_Slider for the Entity Framework ObjectContext.
 * CreateNews_Slider sets the SliderID key, and every other property is a nullable string, bool or
 * int that the framework fills when it loads a row. Each setter writes its private field between
 * ReportPropertyChanging and ReportPropertyChanged, which is how the change tracker learns of
 * edits. The class has no navigation properties.
 */
namespace NORLENIA.Data.Models
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    [Serializable()]
    [DataContract(IsReference = true)]
    [EdmEntityType(NamespaceName = "VDCCMS4Model", Name = "News_Slider")]
    public class News_Slider : EntityObject
    {
        /// <summary>
        /// Only the key is set; Title, the URL fields, Description, Target, IsShow and OrderID all
        /// start null. Passing 0 matches the field's default, so the key setter raises no
        /// notifications for it.
        /// </summary>
        public static News_Slider CreateNews_Slider(int sliderID)
        {
            News_Slider news_Slider = new News_Slider();
            news_Slider.SliderID = sliderID;
            return news_Slider;
        }

        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)]
        [DataMember()]
        public int SliderID
        {
            get { return _SliderID; }
            set
            {
                // Because of the equality check, assigning the same SliderID twice reports no
                // change, while any different value is reported both before and after it is
                // stored.
                if (_SliderID != value)
                {
                    ReportPropertyChanging("SliderID");
                    _SliderID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("SliderID");
                }
            }
        }
        private int _SliderID;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string Title
        {
            get { return _Title; }
            set
            {
                // Non-key setters have no equality check, so every assignment, even of the current
                // value, is reported to the change tracker.
                ReportPropertyChanging("Title");
                // With true as the second argument, SetValidValue accepts null, matching
                // IsNullable = true on the attribute. Each string property in this class uses the
                // same call.
                _Title = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Title");
            }
        }
        private string _Title;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string ImageURL
        {
            get { return _ImageURL; }
            set
            {
                ReportPropertyChanging("ImageURL");
                _ImageURL = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ImageURL");
            }
        }
        private string _ImageURL;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string ImageThumbURL
        {
            get { return _ImageThumbURL; }
            set
            {
                ReportPropertyChanging("ImageThumbURL");
                _ImageThumbURL = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ImageThumbURL");
            }
        }
        private string _ImageThumbURL;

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

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public string NavigatorURL
        {
            get { return _NavigatorURL; }
            set
            {
                ReportPropertyChanging("NavigatorURL");
                _NavigatorURL = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("NavigatorURL");
            }
        }
        private string _NavigatorURL;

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
        public Nullable<bool> IsShow
        {
            get { return _IsShow; }
            set
            {
                // IsShow holds one of three values: true, false or null. A null converted to a
                // plain bool throws, so readers have to handle the null case.
                ReportPropertyChanging("IsShow");
                _IsShow = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsShow");
            }
        }
        private Nullable<bool> _IsShow;

        [EdmScalarProperty(EntityKeyProperty = false, IsNullable = true)]
        [DataMember()]
        public Nullable<int> OrderID
        {
            get { return _OrderID; }
            set
            {
                ReportPropertyChanging("OrderID");
                // OrderID is nullable too, and null passes through SetValidValue unchanged, so a
                // row can carry no order value at all.
                _OrderID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("OrderID");
            }
        }
        private Nullable<int> _OrderID;
    }
}
