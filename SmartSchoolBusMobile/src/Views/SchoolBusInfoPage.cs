/*
 * Builds a scrollable page in code with company, date, morning-bus and night-bus panels; every
 * changing value and tap action is bound by path to the page's BindingContext. InitializeComponent
 * first creates the named fields and registers them in a NameScope. It then nests StackLayouts
 * inside orange-bordered Frames and lays a centred activity indicator over them in a
 * RelativeLayout. Helper methods supply translated captions, italic bound labels and tap
 * recognizers whose Command is bound by path.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using SmartSchoolBusMobile.Localization;

namespace SmartSchoolBusMobile.Views
{
	public partial class SchoolBusInfoPage : ContentPage
	{
		private Label CompanyStaff;
		private Label SelectedDateLabel;
		private DatePicker MyDatePicker;
		private Label MorningInfoHeaderLabel;
		private Label HostessName;
		private Label DriverName;
		private StackLayout ShowNightRouteLayout;
		private StackLayout NightInfoLayout;
		private Label NightHostessName;
		private Label NightDriverName;
		private ActivityIndicator MyActivityIndicator;

		private void InitializeComponent()
		{
			var nameScope = new NameScope();
			NameScope.SetNameScope(this, nameScope);
			CompanyStaff = new Label();
			SelectedDateLabel = new Label();
			MyDatePicker = new DatePicker();
			MorningInfoHeaderLabel = new Label();
			HostessName = new Label();
			DriverName = new Label();
			ShowNightRouteLayout = new StackLayout();
			NightInfoLayout = new StackLayout();
			NightHostessName = new Label();
			NightDriverName = new Label();
			MyActivityIndicator = new ActivityIndicator();
			RegisterName(nameScope, "CompanyStaff", CompanyStaff);
			RegisterName(nameScope, "SelectedDateLabel", SelectedDateLabel);
			RegisterName(nameScope, "MyDatePicker", MyDatePicker);
			RegisterName(nameScope, "MorningInfoHeaderLabel", MorningInfoHeaderLabel);
			RegisterName(nameScope, "HostessName", HostessName);
			RegisterName(nameScope, "DriverName", DriverName);
			RegisterName(nameScope, "ShowNightRouteLayout", ShowNightRouteLayout);
			RegisterName(nameScope, "NightInfoLayout", NightInfoLayout);
			RegisterName(nameScope, "NightHostessName", NightHostessName);
			RegisterName(nameScope, "NightDriverName", NightDriverName);
			RegisterName(nameScope, "MyActivityIndicator", MyActivityIndicator);

			var linkColor = Color.FromRgb(58, 155, 213);
			var mediumFontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
			var smallFontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));

			Title = Translate("SchoolBusInfoPage_PageTitle");
			BackgroundColor = Color.FromRgb(242, 242, 242);

			var relativeLayout = new RelativeLayout();
			var stackLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
			RelativeLayout.SetWidthConstraint(stackLayout, Constraint.RelativeToParent(parent => parent.Width * 1));
			RelativeLayout.SetHeightConstraint(stackLayout, Constraint.RelativeToParent(parent => parent.Height * 1));

			// Company information
			var companyInfoHeaderStackLayout = new StackLayout
			{
				Padding = new Thickness(15, 20, 15, 0),
				Children =
				{
					new Label
					{
						Text = Translate("SchoolBusInfoPage_CompanyInfo"),
						VerticalOptions = LayoutOptions.End,
						FontSize = mediumFontSize
					}
				}
			};

			var companyNameLabel = new Label { TextColor = Color.Black };
			companyNameLabel.SetBinding(Label.TextProperty, "CompanyName");
			var goToWebsiteLabel = new Label
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Text = Translate("Go_To_Website"),
				TextColor = linkColor,
				FontAttributes = FontAttributes.Italic,
				GestureRecognizers = { CreateTapGesture("GoCompanyWebsiteCommand") }
			};
			var getToWebsiteStackLayout = new StackLayout
			{
				Padding = new Thickness(15, 10, 15, 5),
				Orientation = StackOrientation.Horizontal,
				Children = { companyNameLabel, goToWebsiteLabel }
			};

			CompanyStaff.SetBinding(Label.TextProperty, "CompanyStaff");
			CompanyStaff.FontAttributes = FontAttributes.Italic;
			CompanyStaff.VerticalOptions = LayoutOptions.Center;
			CompanyStaff.HorizontalOptions = LayoutOptions.EndAndExpand;
			var companyOfficerHeaderStackLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness(15, 0, 15, 5),
				Children =
				{
					new Label
					{
						Text = Translate("SchoolBusInfoPage_CompanyOfficer"),
						VerticalOptions = LayoutOptions.Center,
						TextColor = Color.Black
					},
					CompanyStaff,
					new Image
					{
						VerticalOptions = LayoutOptions.Center,
						HorizontalOptions = LayoutOptions.End,
						Source = "icon_phonenumber.png",
						GestureRecognizers = { CreateTapGesture("CallCompanyStaffCommand") }
					}
				}
			};

			var companyInfoFrame = new Frame
			{
				BorderColor = Color.Orange,
				CornerRadius = 10f,
				Padding = new Thickness(5, 8, 5, 5),
				Margin = new Thickness(10),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HasShadow = false,
				Content = new StackLayout
				{
					BackgroundColor = Color.White,
					Spacing = 20,
					Children = { getToWebsiteStackLayout, companyOfficerHeaderStackLayout }
				}
			};

			// Date
			var headerDateLayout = new StackLayout
			{
				Padding = new Thickness(15, 20, 15, 0),
				Children =
				{
					new Label
					{
						Text = Translate("Date"),
						VerticalOptions = LayoutOptions.End,
						FontSize = mediumFontSize
					}
				}
			};

			SelectedDateLabel.SetBinding(Label.TextProperty, "SelectedDateTime");
			SelectedDateLabel.VerticalOptions = LayoutOptions.Center;
			SelectedDateLabel.TextColor = Color.Black;
			MyDatePicker.IsVisible = false;
			var changeDateLabel = new Label
			{
				Text = Translate("Change_Date"),
				FontAttributes = FontAttributes.Italic,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				TextColor = linkColor,
				GestureRecognizers = { CreateTapGesture("FocusDatepickerCommand", BindingMode.TwoWay) }
			};
			var dateInfoStackLayout = new StackLayout
			{
				Padding = new Thickness(15, 10, 15, 5),
				Orientation = StackOrientation.Horizontal,
				Margin = new Thickness(0, 0, 0, 10),
				Children = { SelectedDateLabel, MyDatePicker, changeDateLabel }
			};
			var dateInfoContentStackLayout = new StackLayout
			{
				BackgroundColor = Color.White,
				Spacing = 20,
				Margin = new Thickness(0, 0, 0, 10),
				Children = { dateInfoStackLayout }
			};
			var dateInfoFrame = new Frame
			{
				BorderColor = Color.Orange,
				CornerRadius = 10f,
				Padding = new Thickness(5, 8, 5, 0),
				Margin = new Thickness(10),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HasShadow = false,
				Content = dateInfoContentStackLayout
			};

			// Morning bus
			MorningInfoHeaderLabel.Text = Translate("SchoolBusInfoPage_MorningBusTitle");
			MorningInfoHeaderLabel.VerticalOptions = LayoutOptions.End;
			MorningInfoHeaderLabel.FontSize = mediumFontSize;
			var busCancelledLabel = new Label
			{
				Text = Translate("BusCancelledByUser"),
				TextColor = Color.Red,
				FontSize = smallFontSize
			};
			busCancelledLabel.SetBinding(VisualElement.IsVisibleProperty, "IsMorningCancelledByUserVisible");
			var headerMornStackLayout = new StackLayout
			{
				Padding = new Thickness(15, 20, 15, 0),
				Children = { MorningInfoHeaderLabel, busCancelledLabel }
			};

			var serviceNoLabel = CreateValueLabel("MBusNo");
			var serviceNoStackLayout = new StackLayout
			{
				Padding = new Thickness(15, 5, 15, 5),
				Orientation = StackOrientation.Horizontal,
				Children = { CreateCaptionLabel("SchoolBusInfoPage_ServiceNo"), serviceNoLabel }
			};

			var serviceNameLabel = CreateValueLabel("MBusName");
			var serviceNameStackLayout = new StackLayout
			{
				Padding = new Thickness(15, 5, 15, 5),
				Orientation = StackOrientation.Horizontal,
				Children = { CreateCaptionLabel("SchoolBusInfoPage_ServiceName"), serviceNameLabel }
			};

			var busPlateNumberLabel = CreateValueLabel("MBusPlateNumber");
			var busImage = new Image
			{
				HorizontalOptions = LayoutOptions.End,
				Source = "icon_picture.png",
				GestureRecognizers = { CreateTapGesture("Show_M_BusPictureCommand") }
			};
			var busPlateNumberStackLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children = { CreateCaptionLabel("SchoolBusInfoPage_BusPlateID"), busPlateNumberLabel, busImage }
			};
			var busImageLayout = new StackLayout
			{
				Padding = new Thickness(15, 5, 15, 5),
				Children = { busPlateNumberStackLayout }
			};

			HostessName.SetBinding(Label.TextProperty, "MBusHostessName");
			HostessName.FontAttributes = FontAttributes.Italic;
			HostessName.VerticalOptions = LayoutOptions.Center;
			HostessName.HorizontalOptions = LayoutOptions.EndAndExpand;
			var hostessStackLayout = new StackLayout
			{
				Padding = new Thickness(15, 5, 15, 5),
				Orientation = StackOrientation.Horizontal,
				Children = { CreateCaptionLabel("Hostess"), HostessName, CreatePhoneImage("Call_M_HostessCommand") }
			};

			DriverName.SetBinding(Label.TextProperty, "MBusDriverName");
			DriverName.FontAttributes = FontAttributes.Italic;
			DriverName.HorizontalOptions = LayoutOptions.EndAndExpand;
			DriverName.VerticalOptions = LayoutOptions.Center;
			var driverStackLayout = new StackLayout
			{
				Padding = new Thickness(15, 5, 15, 5),
				Orientation = StackOrientation.Horizontal,
				Children = { CreateCaptionLabel("Driver"), DriverName, CreatePhoneImage("Call_M_DriverCommand") }
			};

			var morningRouteLinkLabel = new Label
			{
				Text = Translate("SchoolBusInfoPage_MorningRoute"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				TextColor = Color.Black
			};
			var morningRouteStackLayout = new StackLayout
			{
				Padding = new Thickness(15, 5, 15, 10),
				Orientation = StackOrientation.Horizontal,
				Children = { morningRouteLinkLabel, CreateShowRouteLayout("Show_M_RouteCommand", linkColor) }
			};

			ShowNightRouteLayout.Padding = new Thickness(15, 5, 15, 10);
			ShowNightRouteLayout.Orientation = StackOrientation.Horizontal;
			ShowNightRouteLayout.IsVisible = false;
			ShowNightRouteLayout.HorizontalOptions = LayoutOptions.StartAndExpand;
			ShowNightRouteLayout.Children.Add(new Label
			{
				Text = Translate("SchoolBusInfoPage_NightRoute"),
				VerticalOptions = LayoutOptions.Center,
				TextColor = Color.Black,
				HorizontalOptions = LayoutOptions.StartAndExpand
			});
			ShowNightRouteLayout.Children.Add(CreateShowRouteLayout("Show_N_RouteCommand", linkColor));

			var morningInfoStackLayout = new StackLayout
			{
				BackgroundColor = Color.White,
				Spacing = 20,
				Margin = new Thickness(0, 0, 0, 20),
				Children =
				{
					serviceNoStackLayout,
					serviceNameStackLayout,
					busImageLayout,
					hostessStackLayout,
					driverStackLayout,
					morningRouteStackLayout,
					ShowNightRouteLayout
				}
			};
			var morningInfoFrame = new Frame
			{
				BorderColor = Color.Orange,
				CornerRadius = 10f,
				Padding = new Thickness(5, 8, 5, 5),
				Margin = new Thickness(10),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HasShadow = false,
				Content = morningInfoStackLayout
			};

			// Night bus
			var nightBusCancelledLabel = new Label
			{
				Text = Translate("BusCancelledByUser"),
				TextColor = Color.Red,
				FontSize = smallFontSize
			};
			nightBusCancelledLabel.SetBinding(VisualElement.IsVisibleProperty, "IsNightCancelledByUserVisible");
			var headerStackLayout = new StackLayout
			{
				Padding = new Thickness(15, 20, 15, 0),
				Children =
				{
					new Label
					{
						Text = Translate("SchoolBusInfoPage_NightBusTitle"),
						VerticalOptions = LayoutOptions.End,
						FontSize = mediumFontSize
					},
					nightBusCancelledLabel
				}
			};

			var nightServiceStackLayout = new StackLayout
			{
				Padding = new Thickness(15, 5, 15, 5),
				Orientation = StackOrientation.Horizontal,
				Children = { CreateCaptionLabel("SchoolBusInfoPage_ServiceNo"), CreateValueLabel("NBusNo") }
			};

			var nightServiceNameStackLayout = new StackLayout
			{
				Padding = new Thickness(15, 5, 15, 5),
				Orientation = StackOrientation.Horizontal,
				Children = { CreateCaptionLabel("SchoolBusInfoPage_ServiceName"), CreateValueLabel("NBusName") }
			};

			var nightBusImage = new Image
			{
				HorizontalOptions = LayoutOptions.End,
				Source = "icon_picture.png",
				GestureRecognizers = { CreateTapGesture("Show_N_BusPictureCommand") }
			};
			var nightBusPlateNumberStackLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children = { CreateCaptionLabel("SchoolBusInfoPage_BusPlateID"), CreateValueLabel("NBusPlateNumber"), nightBusImage }
			};
			var nightBusImageLayout = new StackLayout
			{
				Padding = new Thickness(15, 5, 15, 5),
				Children = { nightBusPlateNumberStackLayout }
			};

			NightHostessName.SetBinding(Label.TextProperty, "NBusHostessName");
			NightHostessName.FontAttributes = FontAttributes.Italic;
			NightHostessName.VerticalOptions = LayoutOptions.Center;
			NightHostessName.HorizontalOptions = LayoutOptions.EndAndExpand;
			var nightHostessLayout = new StackLayout
			{
				Padding = new Thickness(15, 5, 15, 5),
				Orientation = StackOrientation.Horizontal,
				Children = { CreateCaptionLabel("Hostess"), NightHostessName, CreatePhoneImage("Call_N_HostessCommand") }
			};

			NightDriverName.SetBinding(Label.TextProperty, "NBusDriverName");
			NightDriverName.FontAttributes = FontAttributes.Italic;
			NightDriverName.HorizontalOptions = LayoutOptions.EndAndExpand;
			NightDriverName.VerticalOptions = LayoutOptions.Center;
			var nightDriverLayout = new StackLayout
			{
				Padding = new Thickness(15, 5, 15, 5),
				Orientation = StackOrientation.Horizontal,
				Children = { CreateCaptionLabel("Driver"), NightDriverName, CreatePhoneImage("Call_N_DriverCommand") }
			};

			var nightMorningRouteStackLayout = new StackLayout
			{
				Padding = new Thickness(15, 5, 15, 10),
				Orientation = StackOrientation.Horizontal,
				IsVisible = false,
				Children =
				{
					new Label
					{
						Text = Translate("SchoolBusInfoPage_MorningRoute"),
						VerticalOptions = LayoutOptions.Center,
						TextColor = Color.Black,
						HorizontalOptions = LayoutOptions.StartAndExpand
					},
					CreateShowRouteLayout("Show_M_RouteCommand", linkColor)
				}
			};

			var nightRouteLinkLabel = new Label
			{
				Text = Translate("SchoolBusInfoPage_NightRoute"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				TextColor = Color.Black
			};
			var nightRouteStackLayout = new StackLayout
			{
				Padding = new Thickness(15, 5, 15, 10),
				Orientation = StackOrientation.Horizontal,
				Children = { nightRouteLinkLabel, CreateShowRouteLayout("Show_N_RouteCommand", linkColor) }
			};

			var infoNightStackLayout = new StackLayout
			{
				BackgroundColor = Color.White,
				Spacing = 20,
				Margin = new Thickness(0, 0, 0, 10),
				Children =
				{
					nightServiceStackLayout,
					nightServiceNameStackLayout,
					nightBusImageLayout,
					nightHostessLayout,
					nightDriverLayout,
					nightMorningRouteStackLayout,
					nightRouteStackLayout
				}
			};
			var nightInfoFrame = new Frame
			{
				BorderColor = Color.Orange,
				CornerRadius = 10f,
				Padding = new Thickness(5, 8, 5, 5),
				Margin = new Thickness(10),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HasShadow = false,
				Content = infoNightStackLayout
			};

			NightInfoLayout.Children.Add(headerStackLayout);
			NightInfoLayout.Children.Add(nightInfoFrame);

			var contentStackLayout = new StackLayout
			{
				Children =
				{
					companyInfoHeaderStackLayout,
					companyInfoFrame,
					headerDateLayout,
					dateInfoFrame,
					headerMornStackLayout,
					morningInfoFrame,
					NightInfoLayout
				}
			};
			var scrollView = new ScrollView { Content = contentStackLayout };
			stackLayout.Children.Add(scrollView);
			((ICollection<View>)relativeLayout.Children).Add(stackLayout);

			MyActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsActivityIndicatorRunning");
			MyActivityIndicator.WidthRequest = 1.0;
			MyActivityIndicator.HeightRequest = 1.0;
			MyActivityIndicator.Color = Color.Red;
			RelativeLayout.SetYConstraint(MyActivityIndicator, Constraint.RelativeToParent(parent => parent.Height * 0.45));
			RelativeLayout.SetXConstraint(MyActivityIndicator, Constraint.RelativeToParent(parent => parent.Width * 0.45));
			RelativeLayout.SetWidthConstraint(MyActivityIndicator, Constraint.RelativeToParent(parent => parent.Width * 0.1));
			RelativeLayout.SetHeightConstraint(MyActivityIndicator, Constraint.RelativeToParent(parent => parent.Height * 0.1));
			((ICollection<View>)relativeLayout.Children).Add(MyActivityIndicator);

			Content = relativeLayout;
		}

		private static void RegisterName(INameScope nameScope, string name, Element element)
		{
			nameScope.RegisterName(name, element);
			// StyleId is filled only when unset, so a StyleId assigned earlier is kept.
			if (element.StyleId == null)
				element.StyleId = name;
		}

		private static string Translate(string key)
		{
			var translate = new TranslateExtension { Text = key };
			// ProvideValue gets no service provider; the result is cast to string.
			return (string)((IMarkupExtension)translate).ProvideValue(null);
		}

		private static TapGestureRecognizer CreateTapGesture(string commandPath, BindingMode mode = BindingMode.Default)
		{
			var tapGestureRecognizer = new TapGestureRecognizer();
			// The path resolves against the inherited BindingContext; if that property is missing,
			// Command stays null and taps do nothing.
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, mode));
			return tapGestureRecognizer;
		}

		private static Label CreateCaptionLabel(string key)
		{
			return new Label
			{
				Text = Translate(key),
				VerticalOptions = LayoutOptions.Center,
				TextColor = Color.Black
			};
		}

		private static Label CreateValueLabel(string path)
		{
			var label = new Label
			{
				FontAttributes = FontAttributes.Italic,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			label.SetBinding(Label.TextProperty, path);
			return label;
		}

		private static Image CreatePhoneImage(string commandPath)
		{
			return new Image
			{
				HorizontalOptions = LayoutOptions.End,
				Source = "icon_phonenumber.png",
				GestureRecognizers = { CreateTapGesture(commandPath) }
			};
		}

		private static StackLayout CreateShowRouteLayout(string commandPath, Color linkColor)
		{
			// The recognizer sits on the whole row, so tapping either the label or the map icon
			// runs the command.
			return new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				GestureRecognizers = { CreateTapGesture(commandPath) },
				Children =
				{
					new Label
					{
						Text = Translate("SHOW"),
						TextColor = linkColor,
						FontAttributes = FontAttributes.Italic,
						HorizontalOptions = LayoutOptions.EndAndExpand,
						VerticalOptions = LayoutOptions.Center
					},
					new Image { Source = "icon_map2.png" }
				}
			};
		}
	}
}
