using Xamarin.Essentials;
using Mango.Assets;
using Mango.Effects;
using Mango.Extensions;
using Mango.Resx;
using Skyline.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    public partial class QuickTaskCreateView : ContentPage
    {
        ContentPage PageView;

        private void InitializeComponent()
        {
            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("PageView", this);
            if (StyleId == null)
                StyleId = "PageView";
            PageView = this;

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            BindingContext = new QuickTaskCreateViewModel();

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new ItemTemplateLoader { parentValues = new object[] { itemTemplate, this }, root = this };
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            Resources.Add("ItemTemplate", itemTemplate);

            // Task edit form
            var editGrid = new Grid();
            editGrid.SetBinding(IsVisibleProperty, new Binding("IsSetLocation", converter: GetResource<IValueConverter>("InverseBooleanConverter")));
            editGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            editGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var editHeader = new Grid();
            editHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            editHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            editHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var cancelLabel = new Label { Text = AppResources.Cancel, Margin = new Thickness(24, 0, 0, 0) };
            Grid.SetColumn(cancelLabel, 0);
            cancelLabel.Style = GetResource<Style>("LabelLargeStyle");
            cancelLabel.TextColor = GetResource<Color>("AppColorAccent");
            cancelLabel.HorizontalTextAlignment = TextAlignment.Start;
            editHeader.Children.Add(cancelLabel);

            var cancelButton = new TransparentButton();
            Grid.SetColumn(cancelButton, 0);
            cancelButton.SetBinding(Button.CommandProperty, new Binding("CancelClickedCommand"));
            cancelButton.SetBinding(IsEnabledProperty, new Binding("IsCommandEnabled"));
            editHeader.Children.Add(cancelButton);

            var titleLabel = new Label();
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetBinding(Label.TextProperty, new Binding("QuickTaskTitleText"));
            titleLabel.Style = GetResource<Style>("LabelLargeStyle");
            titleLabel.HorizontalTextAlignment = TextAlignment.Center;
            editHeader.Children.Add(titleLabel);

            var actionLabel = new Label();
            Grid.SetColumn(actionLabel, 2);
            actionLabel.SetBinding(Label.TextProperty, new Binding("QuickTaskActionText"));
            actionLabel.Margin = new Thickness(0, 0, 24, 0);
            actionLabel.Style = GetResource<Style>("LabelLargeStyle");
            actionLabel.TextColor = GetResource<Color>("AppColorAccent");
            actionLabel.HorizontalTextAlignment = TextAlignment.End;
            actionLabel.SetBinding(IsVisibleProperty, new Binding("CanSave"));
            editHeader.Children.Add(actionLabel);

            var createButton = new TransparentButton();
            Grid.SetColumn(createButton, 2);
            createButton.SetBinding(Button.CommandProperty, new Binding("CreateClickedCommand"));
            createButton.SetBinding(IsEnabledProperty, new Binding("CanSave"));
            editHeader.Children.Add(createButton);

            editGrid.Children.Add(editHeader);

            var formScroll = new ScrollView();
            Grid.SetRow(formScroll, 1);

            var formGrid = new Grid { Margin = new Thickness(24) };
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(72) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(16) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(16) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(88) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(16) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(16) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(56) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(16) });

            var taskLabel = new Label { Text = AppResources.QuickTaskCreateTaskLabel };
            Grid.SetRow(taskLabel, 0);
            taskLabel.Style = GetResource<Style>("LabelLargeStyle");
            taskLabel.TextColor = GetResource<Color>("AppColorMediumGray");
            taskLabel.HeightRequest = 72;
            formGrid.Children.Add(taskLabel);

            var nameEditor = new Editor();
            Grid.SetRow(nameEditor, 1);
            nameEditor.SetBinding(Editor.TextProperty, new Binding("QuickTask.Name") { TargetNullValue = "" });
            nameEditor.Margin = new Thickness(1);
            nameEditor.Style = GetResource<Style>("EditorStyle");
            nameEditor.Effects.Add(new RoundedBorderEffect());
            formGrid.Children.Add(nameEditor);

            var locationLabel = new Label { Text = AppResources.QuickTaskCreateLocationLabel };
            Grid.SetRow(locationLabel, 3);
            locationLabel.Style = GetResource<Style>("LabelLargeStyle");
            locationLabel.TextColor = GetResource<Color>("AppColorMediumGray");
            locationLabel.VerticalOptions = LayoutOptions.Center;
            formGrid.Children.Add(locationLabel);

            var locationEntry = new Entry();
            Grid.SetRow(locationEntry, 4);
            locationEntry.Style = GetResource<Style>("EntryStyle");
            locationEntry.Effects.Add(new RoundedBorderEffect());
            formGrid.Children.Add(locationEntry);

            var breadcrumbLabel = new Label();
            Grid.SetRow(breadcrumbLabel, 4);
            breadcrumbLabel.SetBinding(Label.TextProperty, new Binding("QuickTask.Breadcrumb") { TargetNullValue = "" });
            breadcrumbLabel.Style = GetResource<Style>("LabelLargeStyle");
            breadcrumbLabel.LineBreakMode = LineBreakMode.HeadTruncation;
            breadcrumbLabel.Margin = new Thickness(4, 0, 4, 0);
            formGrid.Children.Add(breadcrumbLabel);

            var chooseLocationButton = new TransparentButton();
            Grid.SetRow(chooseLocationButton, 4);
            chooseLocationButton.SetBinding(Button.CommandProperty, new Binding("ChooseLocationClickedCommand"));
            formGrid.Children.Add(chooseLocationButton);

            var instructionsLabel = new Label { Text = AppResources.QuickTaskCreateAdditionalInstructionsLabel };
            Grid.SetRow(instructionsLabel, 6);
            instructionsLabel.Style = GetResource<Style>("LabelLargeStyle");
            instructionsLabel.TextColor = GetResource<Color>("AppColorMediumGray");
            formGrid.Children.Add(instructionsLabel);

            var descriptionEditor = new Editor();
            Grid.SetRow(descriptionEditor, 7);
            descriptionEditor.SetBinding(Editor.TextProperty, new Binding("QuickTask.Description") { TargetNullValue = "" });
            descriptionEditor.Margin = new Thickness(1);
            descriptionEditor.Style = GetResource<Style>("EditorStyle");
            descriptionEditor.Effects.Add(new RoundedBorderEffect());
            formGrid.Children.Add(descriptionEditor);

            var dueDateLabel = new Label { Text = AppResources.QuickTaskCreateDueDateLabel };
            Grid.SetRow(dueDateLabel, 9);
            dueDateLabel.Style = GetResource<Style>("LabelLargeStyle");
            dueDateLabel.TextColor = GetResource<Color>("AppColorMediumGray");
            formGrid.Children.Add(dueDateLabel);

            var dueDatePicker = new DatePicker();
            Grid.SetRow(dueDatePicker, 10);
            dueDatePicker.SetBinding(DatePicker.DateProperty, new Binding("QuickTask.DueDate") { TargetNullValue = "" });
            dueDatePicker.FontSize = GetResource<double>("LargeFontSize");
            dueDatePicker.FontFamily = GetResource<string>("RegularFontFamily");
            dueDatePicker.HeightRequest = 40;
            dueDatePicker.BackgroundColor = GetResource<Color>("AppColorWhite");
            dueDatePicker.TextColor = GetResource<Color>("AppColorBlack");
            dueDatePicker.Margin = new Thickness(0, 0, 0, 4);
            dueDatePicker.Effects.Add(new RoundedBorderEffect());
            formGrid.Children.Add(dueDatePicker);

            var dueTimePicker = new TimePicker();
            Grid.SetRow(dueTimePicker, 11);
            dueTimePicker.SetBinding(TimePicker.TimeProperty, new Binding("QuickTask.DueTime") { TargetNullValue = "" });
            dueTimePicker.FontSize = GetResource<double>("LargeFontSize");
            dueTimePicker.FontFamily = GetResource<string>("RegularFontFamily");
            dueTimePicker.HeightRequest = 40;
            dueTimePicker.BackgroundColor = GetResource<Color>("AppColorWhite");
            dueTimePicker.TextColor = GetResource<Color>("AppColorBlack");
            dueTimePicker.Margin = new Thickness(0, 4, 0, 0);
            dueTimePicker.Effects.Add(new RoundedBorderEffect());
            formGrid.Children.Add(dueTimePicker);

            var uploadGrid = new Grid();
            Grid.SetRow(uploadGrid, 13);

            var uploadStack = new StackLayout { Orientation = StackOrientation.Horizontal };

            var cameraIconLabel = new Label { Text = Icons.IconCamera };
            cameraIconLabel.Style = GetResource<Style>("IconFontStyle");
            uploadStack.Children.Add(cameraIconLabel);

            var uploadImageLabel = new Label { Text = AppResources.QuickTaskCreateUploadImage };
            uploadImageLabel.Style = GetResource<Style>("LabelLargeStyle");
            var uploadImageTrigger = new DataTrigger(typeof(Label)) { Binding = new Binding("IsUploadPhoto"), Value = "False" };
            uploadImageTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = AppResources.QuickTaskCreateRemoveImage });
            uploadImageLabel.Triggers.Add(uploadImageTrigger);
            uploadStack.Children.Add(uploadImageLabel);

            uploadGrid.Children.Add(uploadStack);

            var uploadImageButton = new TransparentButton();
            uploadImageButton.SetBinding(Button.CommandProperty, new Binding("UploadImageClickedCommand"));
            uploadGrid.Children.Add(uploadImageButton);

            formGrid.Children.Add(uploadGrid);

            var photoGrid = new Grid();
            Grid.SetRow(photoGrid, 14);
            var photoImage = new FFImageLoading.Forms.CachedImage();
            photoImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("SelectedPhotoSource"));
            photoImage.Aspect = Aspect.AspectFit;
            photoImage.Margin = new Thickness(8);
            photoGrid.Children.Add(photoImage);
            formGrid.Children.Add(photoGrid);

            var deleteGrid = new Grid();
            Grid.SetRow(deleteGrid, 15);
            var deleteButton = new Button();
            deleteButton.SetBinding(Button.CommandProperty, new Binding("DeleteQuickTaskClickedCommand"));
            deleteButton.Text = AppResources.Delete;
            deleteButton.WidthRequest = 150;
            deleteButton.HorizontalOptions = LayoutOptions.Start;
            deleteButton.Margin = new Thickness(8);
            deleteButton.SetBinding(IsVisibleProperty, new Binding("CanDelete"));
            deleteGrid.Children.Add(deleteButton);
            formGrid.Children.Add(deleteGrid);

            formScroll.Content = formGrid;
            editGrid.Children.Add(formScroll);

            // Location selection
            var locationGrid = new Grid();
            locationGrid.SetBinding(IsVisibleProperty, new Binding("IsSetLocation"));
            locationGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            locationGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            locationGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            locationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            locationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(75) });
            locationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var locationHeader = new Grid();
            Grid.SetColumnSpan(locationHeader, 2);
            locationHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            locationHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            locationHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var cancelLocationLabel = new Label { Text = AppResources.Cancel, Margin = new Thickness(24, 0, 0, 0) };
            Grid.SetColumn(cancelLocationLabel, 0);
            cancelLocationLabel.Style = GetResource<Style>("LabelLargeStyle");
            cancelLocationLabel.TextColor = GetResource<Color>("AppColorAccent");
            cancelLocationLabel.HorizontalTextAlignment = TextAlignment.Start;
            locationHeader.Children.Add(cancelLocationLabel);

            var cancelLocationButton = new TransparentButton();
            Grid.SetColumn(cancelLocationButton, 0);
            cancelLocationButton.SetBinding(Button.CommandProperty, new Binding("CancelSetLocationClickedCommand"));
            locationHeader.Children.Add(cancelLocationButton);

            var selectLocationLabel = new Label { Text = AppResources.QuickTaskCreateSelectLocation };
            Grid.SetColumn(selectLocationLabel, 1);
            selectLocationLabel.Style = GetResource<Style>("LabelLargeStyle");
            selectLocationLabel.HorizontalTextAlignment = TextAlignment.Center;
            locationHeader.Children.Add(selectLocationLabel);

            var setLocationLabel = new Label { Text = AppResources.QuickTaskCreateSetLocation, Margin = new Thickness(0, 0, 24, 0) };
            Grid.SetColumn(setLocationLabel, 2);
            setLocationLabel.Style = GetResource<Style>("LabelLargeStyle");
            setLocationLabel.TextColor = GetResource<Color>("AppColorAccent");
            setLocationLabel.HorizontalTextAlignment = TextAlignment.End;
            locationHeader.Children.Add(setLocationLabel);

            var setLocationButton = new TransparentButton();
            Grid.SetColumn(setLocationButton, 2);
            setLocationButton.SetBinding(Button.CommandProperty, new Binding("SetLocationClickedCommand"));
            locationHeader.Children.Add(setLocationButton);

            locationGrid.Children.Add(locationHeader);

            var backLabel = new Label { Text = AppResources.Back };
            Grid.SetRow(backLabel, 1);
            backLabel.Style = GetResource<Style>("LabelLargeStyle");
            backLabel.SetBinding(IsVisibleProperty, new Binding("IsBackButtonVisible"));
            backLabel.WidthRequest = 50;
            backLabel.Margin = new Thickness(16, 0, 0, 0);
            locationGrid.Children.Add(backLabel);

            var backButton = new TransparentButton();
            Grid.SetRow(backButton, 1);
            backButton.SetBinding(Button.CommandProperty, new Binding("BackClickedCommand"));
            backButton.WidthRequest = 50;
            backButton.SetBinding(IsVisibleProperty, new Binding("IsBackButtonVisible"));
            locationGrid.Children.Add(backButton);

            var breadcrumbDisplayLabel = new Label();
            Grid.SetRow(breadcrumbDisplayLabel, 2);
            Grid.SetColumnSpan(breadcrumbDisplayLabel, 2);
            breadcrumbDisplayLabel.SetBinding(Label.TextProperty, new Binding("BreadcrumbDisplay"));
            breadcrumbDisplayLabel.Style = GetResource<Style>("LabelNormalStyle");
            breadcrumbDisplayLabel.Margin = new Thickness(16, 0, 0, 0);
            breadcrumbDisplayLabel.LineBreakMode = LineBreakMode.WordWrap;
            locationGrid.Children.Add(breadcrumbDisplayLabel);

            var locationsList = new ListView(ListViewCachingStrategy.RetainElement);
            locationsList.BackgroundColor = Color.Transparent;
            Grid.SetRow(locationsList, 3);
            Grid.SetColumnSpan(locationsList, 2);
            locationsList.SetBinding(ListView.ItemsSourceProperty, new Binding("Locations"));
            locationsList.ItemTemplate = GetResource<DataTemplate>("ItemTemplate");
            locationsList.RowHeight = 44;
            locationGrid.Children.Add(locationsList);

            var updatingView = new UpdatingView();
            updatingView.SetBinding(IsVisibleProperty, new Binding("IsUpdatingData"));

            var rootGrid = new Grid();
            rootGrid.Children.Add(editGrid);
            rootGrid.Children.Add(locationGrid);
            rootGrid.Children.Add(updatingView);

            Content = rootGrid;
        }

        private T GetResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }
    }
}
