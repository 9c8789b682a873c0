/*
 * Builds in code the ViewCell for QuickTaskCreateView's item template. The cell is a three-column
 * grid with a bottom separator, a selection circle whose inner dot turns medium gray when
 * IsSelected is true, the item's Name, and a chevron shown when HasChildren is true. Two tap areas
 * lie over the row. The first two columns call the page's SiteLocationClickedCommand and the third
 * calls SiteLocationDetailClickedCommand, each with the item as parameter. Static resources and
 * the element named "PageView" are found by walking parentValues, which must be set before
 * LoadDataTemplate runs.
 */
using System.Collections.Generic;
using Mango.Assets;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Mango.Views
{
    public partial class QuickTaskCreateView : ContentPage
    {
        private sealed partial class ItemTemplateLoader
        {
            /// <summary>
            /// Searched in order by FindStaticResource and FindReference; must be non-null, or
            /// their loops throw.
            /// </summary>
            internal object[] parentValues;
            internal object root;

            internal object LoadDataTemplate()
            {
                var separatorLine = new BoxView();
                var outerCircle = new BoxView();
                var innerCircle = new BoxView();
                var selectedSetter = new Setter();
                var selectedTrigger = new DataTrigger(typeof(BoxView));
                var nameLabel = new Label();
                var chevronLabel = new Label();
                var rowTapGesture = new TapGestureRecognizer();
                var rowTapArea = new BoxView();
                var detailTapGesture = new TapGestureRecognizer();
                var detailTapArea = new BoxView();
                var grid = new Grid();
                var viewCell = new ViewCell();
                var nameScope = new NameScope();
                // Each cell gets its own name scope.
                NameScope.SetNameScope(viewCell, nameScope);

                // Columns are a fixed 50 for the circle, the remaining width for the name, and a
                // fixed 40 for the chevron.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50") });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40") });

                // The separator spans all three columns and sits as a 1-unit line at the bottom of
                // the row.
                Grid.SetColumnSpan(separatorLine, 3);
                separatorLine.VerticalOptions = LayoutOptions.End;
                separatorLine.HeightRequest = 1;
                separatorLine.BackgroundColor = (Color)FindStaticResource("AppColorOffWhite");
                grid.Children.Add(separatorLine);

                // The 16-unit gray circle behind the 12-unit inner one leaves a 2-unit gray ring
                // on each side.
                outerCircle.HeightRequest = 16;
                outerCircle.WidthRequest = 16;
                outerCircle.VerticalOptions = LayoutOptions.Center;
                outerCircle.HorizontalOptions = LayoutOptions.Center;
                outerCircle.BackgroundColor = (Color)FindStaticResource("AppColorLightGray");
                grid.Children.Add(outerCircle);

                innerCircle.HeightRequest = 12;
                innerCircle.WidthRequest = 12;
                innerCircle.VerticalOptions = LayoutOptions.Center;
                innerCircle.HorizontalOptions = LayoutOptions.Center;
                innerCircle.BackgroundColor = (Color)FindStaticResource("AppColorWhite");
                // When IsSelected matches true, the setter turns the inner circle
                // AppColorMediumGray; otherwise it keeps AppColorWhite.
                selectedTrigger.Binding = new Binding("IsSelected");
                selectedTrigger.Value = "true";
                selectedSetter.Property = VisualElement.BackgroundColorProperty;
                selectedSetter.Value = FindStaticResource("AppColorMediumGray");
                selectedTrigger.Setters.Add(selectedSetter);
                innerCircle.Triggers.Add(selectedTrigger);
                grid.Children.Add(innerCircle);

                Grid.SetColumn(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                nameLabel.Margin = new Thickness(8, 0, 0, 0);
                nameLabel.Style = (Style)FindStaticResource("LabelLargeStyle");
                grid.Children.Add(nameLabel);

                Grid.SetColumn(chevronLabel, 2);
                chevronLabel.Text = Icons.IconChevron_right;
                chevronLabel.Style = (Style)FindStaticResource("IconFontStyle");
                chevronLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasChildren"));
                chevronLabel.Margin = new Thickness(0, 0, 8, 0);
                grid.Children.Add(chevronLabel);

                // This area is added after the labels, so it lies above them and receives taps
                // over the first two columns.
                Grid.SetColumnSpan(rowTapArea, 2);
                // The binding source is the element named PageView, so the command comes from the
                // page's view model, not from the row's item.
                rowTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SiteLocationClickedCommand", source: FindReference("PageView")));
                // The "." path passes the row's own item as the command parameter.
                rowTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                rowTapGesture.NumberOfTapsRequired = 1;
                rowTapArea.GestureRecognizers.Add(rowTapGesture);
                grid.Children.Add(rowTapArea);

                // This area covers the chevron column and stays tappable even when HasChildren
                // hides the chevron.
                Grid.SetColumn(detailTapArea, 2);
                detailTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SiteLocationDetailClickedCommand", source: FindReference("PageView")));
                detailTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                detailTapGesture.NumberOfTapsRequired = 1;
                detailTapArea.GestureRecognizers.Add(detailTapGesture);
                grid.Children.Add(detailTapArea);

                viewCell.View = grid;
                return viewCell;
            }

            /// <summary>
            /// Each parent's own resources are checked in order, then Application.Current's. The
            /// first hit wins, and a key found nowhere throws KeyNotFoundException.
            /// </summary>
            private object FindStaticResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementValue))
                        return elementValue;
                    if (parent is Application application && application.Resources != null && application.Resources.TryGetValue(key, out var applicationValue))
                        return applicationValue;
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var value))
                    return value;
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }

            /// <summary>
            /// The first parent whose name scope holds the name wins; if none does,
            /// KeyNotFoundException is thrown.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        var scope = NameScope.GetNameScope(bindable);
                        var value = scope?.FindByName(name);
                        if (value != null)
                            return value;
                    }
                }
                throw new KeyNotFoundException("Can not find the object referenced by " + name);
            }
        }
    }
}
