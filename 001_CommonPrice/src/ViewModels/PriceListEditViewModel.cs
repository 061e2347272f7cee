/*
 * Backs a dialog that shows and edits one price list record. Query sets the permission-driven
 * display flags, then loads the record by Id from the t_price table into the bound properties.
 * Save turns those properties back into a JSON body and posts it to /price/add when Id is null, or
 * to /price/update otherwise. The dialog closes with a true DialogResult only when the server
 * answers "success". Id must be assigned before Query runs, because Query reads it and it raises
 * no change notification.
 */
using Common.Price.Data;
using Common.Utils;
using ICSharpCode.AvalonEdit.Document;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Windows;

namespace Common.Price.ViewModels
{
    /// <summary>
    /// Each property setter stores its value and then raises PropertyChanged under the property's
    /// name, so every assignment in Query and Save reaches the bound view.
    /// </summary>
    public class PriceListEditViewModel : NotificationObject
    {
        /// <summary>
        /// Holds the result of the W_Price permission check made in Query and stays false until
        /// Query runs.
        /// </summary>
        private bool _isDisplayM = false;
        private string _priceAuth;
        private string _name;
        /// <summary>
        /// The nullable fee fields stay null until Query loads them or the user enters a value, and
        /// a null is posted as a JSON null.
        /// </summary>
        private decimal? _customsFee;
        private decimal? _fuelFee;
        private decimal? _deliveryFee;
        private decimal? _deliveryCharges;
        private decimal? _packagingFee;
        private decimal? _inspectionFee;
        private decimal? _otherFee;
        private decimal? _discount;
        public DelegateCommand QueryCommand { get; private set; }
        public DelegateCommand<Window> SaveCommand { get; private set; }
        public DelegateCommand<Window> CancelCommand { get; private set; }
        /// <summary>
        /// Each document is created once with the view model. Query writes into its Text rather
        /// than replacing it, so an editor bound to the document sees the new content without a new
        /// PropertyChanged for the document property.
        /// </summary>
        private TextDocument _nonstandardFeeDocument = new TextDocument();
        private TextDocument _tariffFeeDocument = new TextDocument();
        private TextDocument _remoteCostDocument = new TextDocument();
        /// <summary>
        /// Save and Cancel take the hosting Window as their command parameter so they can close it
        /// themselves.
        /// </summary>
        public PriceListEditViewModel()
        {
            this.QueryCommand = new DelegateCommand(this.Query);
            SaveCommand = new DelegateCommand<Window>(Save);
            CancelCommand = new DelegateCommand<Window>(Cancel);
        }
        public bool IsDisplayM
        {
            get { return _isDisplayM; }
            set
            {
                _isDisplayM = value;
                RaisePropertyChanged("IsDisplayM");
            }
        }
        /// <summary>
        /// Holds a visibility name, "Visible" or "Collapsed", taken from IsDisplayM in Query, for
        /// bindings that expect a visibility value instead of a bool.
        /// </summary>
        public string PriceAuth
        {
            get { return _priceAuth; }
            set
            {
                _priceAuth = value;
                RaisePropertyChanged(nameof(PriceAuth));
            }
        }
        /// <summary>
        /// ID
        /// </summary>
        public int? Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }
        /// <summary>
        /// 关税费
        /// </summary>
        public decimal? CustomsFee
        {
            get { return _customsFee; }
            set
            {
                _customsFee = value;
                RaisePropertyChanged(nameof(CustomsFee));
            }
        }
        /// <summary>
        /// 油价费
        /// </summary>
        public decimal? FuelFee
        {
            get { return _fuelFee; }
            set
            {
                _fuelFee = value;
                RaisePropertyChanged(nameof(FuelFee));
            }
        }
        /// <summary>
        /// 提货费
        /// </summary>
        public decimal? DeliveryFee { get { return _deliveryFee; }
            set
            {
                _deliveryFee = value;
                RaisePropertyChanged(nameof(DeliveryFee));
            }
        }
        /// <summary>
        /// 运费
        /// </summary>
        public decimal? DeliveryCharges
        {
            get { return _deliveryCharges; }
            set
            {
                _deliveryCharges = value;
                RaisePropertyChanged(nameof(DeliveryCharges));
            }
        }
        /// <summary>
        /// 包装费
        /// </summary>
        public decimal? PackagingFee
        {
            get { return _packagingFee; }
            set
            {
                _packagingFee = value;
                RaisePropertyChanged(nameof(PackagingFee));
            }
        }
        /// <summary>
        /// 验视费
        /// </summary>
        public decimal? InspectionFee
        {
            get { return _inspectionFee; }
            set
            {
                _inspectionFee = value;
                RaisePropertyChanged(nameof(InspectionFee));
            }
            
        }
        /// <summary>
        /// 其他费
        /// </summary>
        public decimal? OtherFee
        {
            get { return _otherFee; }
            set
            {
                _otherFee = value;
                RaisePropertyChanged(nameof(OtherFee));
            }
        }
        /// <summary>
        /// 折扣
        /// </summary>
        public decimal? Discount
        {
            get { return _discount; }
            set
            {
                _discount = value;
                RaisePropertyChanged(nameof(Discount));
            }
        }
        /// <summary>
        /// 非标准费
        /// </summary>
        public TextDocument NonstandardFeeDocument
        {
            get => _nonstandardFeeDocument;
            set
            {
                _nonstandardFeeDocument = value;
                RaisePropertyChanged(nameof(NonstandardFeeDocument));
            }
        }
        /// <summary>
        /// 关税费
        /// </summary>
        public TextDocument TariffFeeDocument
        {
            get => _tariffFeeDocument;
            set
            {
                _tariffFeeDocument = value;
                RaisePropertyChanged(nameof(TariffFeeDocument));
            }
        }
        /// <summary>
        /// 偏远地区费
        /// </summary>
        public TextDocument RemoteCostDocument
        {
            get => _remoteCostDocument;
            set
            {
                _remoteCostDocument = value;
                RaisePropertyChanged(nameof(RemoteCostDocument));
            }
        }
        public void Query()
        {
            // The permission check runs before the Id test, so a new record with no Id still gets
            // its display flags set.
            this.IsDisplayM = UserPermition.HasPermition("W_Price");
            if (IsDisplayM)
            {
                PriceAuth = "Visible";
            }
            else
            {
                PriceAuth = "Collapsed";
            }
            // A null Id means a new record, so nothing is loaded and every field keeps its current
            // value.
            if (this.Id == null)
            {
                return;
            }
            var sql = @"select t.id,t.name,t.customs_fee,t.fuel_fee,t.pick_fee,t.ship_fee,t.pack_fee,t.check_fee,t.remote_fee,t.other_fee,t.tariff_fee,t.non_standard_fee,t.discount from t_price t where t.id = ?";
            // The query is parameterised with the Id. Its row is read by upper-case column names,
            // and remote_fee, tariff_fee and non_standard_fee are loaded as text, not numbers.
            var row = DataAccess.DataRequest.QueryDictionary(sql, new object[] { this.Id });
            // With no row found, Query returns and leaves all fields as they were.
            if (row == null)
                return;
            this.Name = Converter.Convert<string>(row["NAME"]);
            this.CustomsFee = Converter.Convert<decimal?>(row["CUSTOMS_FEE"]);
            // The stored fuel fee is a fraction shown as a percentage. It is multiplied by 100 and
            // rounded to two places, so 0.1235 shows as 12.35, and a null becomes 0 instead of
            // staying null.
            this.FuelFee = Converter.Convert<decimal?>(row["FUEL_FEE"]) == null ? 0 : Math.Round((decimal)Converter.Convert<decimal?>(row["FUEL_FEE"])*100, 2);
            this.DeliveryFee = Converter.Convert<decimal?>(row["PICK_FEE"]);
            this.DeliveryCharges = Converter.Convert<decimal?>(row["SHIP_FEE"]);
            this.PackagingFee = Converter.Convert<decimal?>(row["PACK_FEE"]);
            this.InspectionFee = Converter.Convert<decimal?>(row["CHECK_FEE"]);
            this.OtherFee = Converter.Convert<decimal?>(row["OTHER_FEE"]);
            this.Discount = Converter.Convert<decimal?>(row["DISCOUNT"]);
            // A null text column becomes an empty string so the documents always receive a
            // non-null Text.
            this.RemoteCostDocument.Text = Converter.Convert<string>(row["REMOTE_FEE"]) ?? "";
            this.TariffFeeDocument.Text = Converter.Convert<string>(row["TARIFF_FEE"]) ?? "";
            this.NonstandardFeeDocument.Text = Converter.Convert<string>(row["NON_STANDARD_FEE"]) ?? "";
        }
        public void Save(Window window)
        {
            // A null Id chooses the add path; any Id chooses the update path with the same fields
            // plus the id.
            if (this.Id == null)
            {
                // The fuel fee is turned back from a percentage into a fraction: it is divided by
                // 100 and rounded to four places, so 12.35 is posted as 0.1235, and a null is
                // posted as 0. Annotation is always empty and category is always 1.
                var data = new
                {
                    name = this.Name,
                    customsFee = this.CustomsFee,
                    fuelFee = this.FuelFee == null ? 0 : Math.Round((decimal)this.FuelFee/100, 4),
                    discount = this.Discount,
                    pickFee = this.DeliveryFee,
                    shipFee = this.DeliveryCharges,
                    packFee = this.PackagingFee,
                    checkFee = this.InspectionFee,
                    otherFee = this.OtherFee,
                    annotation ="",
                    remoteFee =this.RemoteCostDocument.Text,
                    tariffFee =this.TariffFeeDocument.Text,
                    nonStandardFee =this.NonstandardFeeDocument.Text,
                    category =1
                };
                // A name made only of whitespace is refused as well as an empty or null one, and
                // nothing is posted.
                if (string.IsNullOrWhiteSpace(data.name))
                {
                    MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Name"));
                    return;
                }
                if (string.IsNullOrEmpty(data.name))
                {
                    MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Name"));
                    return;
                }
                else
                {
                    try
                    {
                        // The anonymous object's member names become the JSON keys, so renaming
                        // any of them changes what the server receives.
                        var body = JsonConvert.SerializeObject(data);
                        var res = DataAccess.DataRequest.Post<int?>("/price/add", body, 300000, true);
                        // Only the exact status "success" counts as saved. Any other status leaves
                        // the dialog open and shows the server's message after the localized
                        // failure text.
                        if(res.Status == "success")
                        {
                            Common.Utils.Toast.Show(Language.Get("Lang.SaveSuccess"));
                            // Setting DialogResult to true before closing lets the code that
                            // opened the dialog tell a saved record from a cancelled one.
                            window.DialogResult = true;
                            window.Close();
                        }
                        else
                        {
                            MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + res.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception from serialising or posting is shown as a plain message,
                        // and the window stays open so the user can try again.
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            else
            {
                // This body differs from the add body only by carrying the id, so both must change
                // together when fields are added or renamed.
                var info = new
                {
                    id = this.Id,
                    name = this.Name,
                    customsFee = this.CustomsFee,
                    fuelFee = this.FuelFee == null ? 0 : Math.Round((decimal)this.FuelFee/100, 4),
                    discount = this.Discount,
                    pickFee = this.DeliveryFee,
                    shipFee = this.DeliveryCharges,
                    packFee = this.PackagingFee,
                    checkFee = this.InspectionFee,
                    otherFee = this.OtherFee,
                    annotation = "",
                    remoteFee =this.RemoteCostDocument.Text,
                    tariffFee =this.TariffFeeDocument.Text,
                    nonStandardFee =this.NonstandardFeeDocument.Text,
                    category = 1
                };
                if (info.id == null)
                {
                    MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.PriceList"));
                    return;
                }
                else
                {
                    try
                    {
                        var body = JsonConvert.SerializeObject(info);
                        // The update call is made with the same timeout and flag arguments as the
                        // add call.
                        var res = DataAccess.DataRequest.Post<int?>("/price/update", body, 300000, true);
                        if (res.Status == "success")
                        {
                            Common.Utils.Toast.Show(Language.Get("Lang.SaveSuccess"));
                            window.DialogResult = true;
                            window.Close();
                        }
                        else
                        {
                            MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + res.Message);
                        }
                    }
                    catch(Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }
        /// <summary>
        /// Closes the window without setting DialogResult, so the code that opened the dialog gets
        /// no true result, and nothing is posted.
        /// </summary>
        public void Cancel(Window window)
        {
            window.Close();
        }
    }
}
