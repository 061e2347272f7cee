/*
 * Drives a price-list management screen: it loads price lists with a per-row summary of their
 * extra fees, then the areas of the chosen list, then the weight-band price items for the chosen
 * area and cargo type. The view binds PriceId, AreaId, CargoType and Row, and then invokes the
 * commands. Each query reads that shared selection state, so a list must be chosen before its
 * areas, and list, area and cargo type before its items. Edits go through bound edit-area
 * properties. Save, import, copy and delete post JSON to server endpoints and reload the affected
 * table when the result status is "success".
 */
using Common.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using Common.Price.Views;
using System.Windows;
using Common.Price.Data;
using System.Linq;
using Newtonsoft.Json;

namespace Common.Price.ViewModels
{
    /// <summary>
    /// 功能：价格管理-价目表管理
    /// </summary>
    ///
    public class PriceListManagementViewModel : NotificationObject
    {
        public DelegateCommand DownloadTemplateCommand { get; private set; }
        /// <summary>
        /// Takes the search text typed in the view and passes it to Query as a name filter.
        /// </summary>
        public DelegateCommand<string> QueryCommand { get; private set; }
        public DelegateCommand PriceSelectedCommand { get; private set; }
        public DelegateCommand AreaSelectedCommand { get; private set; }
        public DelegateCommand CargoTypeSelectedCommand { get; private set; }
        public DelegateCommand CreateCommand { get; private set; }
        public DelegateCommand ModifyCommand { get; private set; }
        public DelegateCommand CopyCommand { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand PriceDeleteCommand { get; private set; }
        public DelegateCommand PriceItemsDeleteCommand { get; private set; }
        public DelegateCommand AreaSettingCommand { get; private set; }
        public DelegateCommand ClearCommand { get; private set; }
        public DelegateCommand PriceItemSelectionChangedCommand { get; private set; }
        /// <summary>
        /// Takes a mode string; only "ImportMore" changes how the Excel file is read.
        /// </summary>
        public DelegateCommand<string> ImportCommand { get; private set; }
        public DelegateCommand RefreshCommand { get; private set; }

        /// <summary>
        /// Set to Query in the constructor, so the view can run a search through a plain delegate
        /// as well as through QueryCommand.
        /// </summary>
        public Action<string> SearchAction { get; set; }

        // Edit ViewModel  
        private int? _priceItemId;
        /// <summary>
        /// Id of the price item shown in the edit area; null means Save treats the edit area as a
        /// new item and posts to addItem instead of updateItem.
        /// </summary>
        public int? PriceItemId
        {
            get { return _priceItemId; }
            set
            {
                _priceItemId = value;
                RaisePropertyChanged("PriceItemId");
            }
        }

        /// <summary>
        /// 首重价标题
        /// </summary>
        public string FirstPriceVisible
        {
            get
            {
                // Price type codes drive the column titles: 2 shows the first-weight price title,
                // and a null type collapses every title.
                return this.PriceType == 2 ? "visible" : "Collapsed";

            }
        }

        /// <summary>
        /// 总价标题
        /// </summary>
        public string TotalPriceVisible
        {
            get
            {
                // Only type 0 shows the total-price title; PriceItemSelectionChanged sets type 0
                // when nothing is selected.
                return this.PriceType == 0 ? "visible" : "Collapsed";

            }
        }

        /// <summary>
        /// 单价标题
        /// </summary>
        public string UnitPriceVisible
        {
            get
            {
                // Types 1, 2 and 3 all show the unit-price title, so only type 0 or null hides it.
                return this.PriceType == 1 || this.PriceType == 2 || this.PriceType == 3 ? "visible" : "Collapsed";

            }
        }

        /// <summary>
        /// 续重价标题
        /// </summary>
        public string UnitWeightVisible
        {
            get
            {
                return this.PriceType == 1 || this.PriceType == 2 || this.PriceType == 3 ? "visible" : "Collapsed";

            }
        }

        /// <summary>
        /// 续重价标题
        /// </summary>
        public string AdditionalPriceVisible
        {
            get
            {
                // Only type 3 shows the additional-price title.
                return this.PriceType == 3 ? "visible" : "Collapsed";

            }
        }

        private int? _priceType;
        /// <summary>
        /// The setter also raises change notices for the five derived visibility properties,
        /// because those getters compute from PriceType and the view would not otherwise refresh
        /// them.
        /// </summary>
        public int? PriceType
        {
            get { return _priceType; }
            set
            {
                _priceType = value;
                RaisePropertyChanged("PriceType");

                //价格类型发生变化，则需要修改价格类型显示
                RaisePropertyChanged("FirstPriceVisible");
                RaisePropertyChanged("TotalPriceVisible");
                RaisePropertyChanged("UnitPriceVisible");
                RaisePropertyChanged("UnitWeightVisible");
                RaisePropertyChanged("AdditionalPriceVisible");

            }
        }
        private decimal? _beginWeight;
        /// <summary>
        /// Start of the weight band for the edited item; Save refuses a new item while this is
        /// null, but an update sends it as it is.
        /// </summary>
        public decimal? BeginWeight
        {
            get { return _beginWeight; }
            set
            {
                _beginWeight = value;
                RaisePropertyChanged("BeginWeight");
            }
        }

        private decimal? _endWeight;
        /// <summary>
        /// End of the weight band; it is required for a new item only, in the same way as
        /// BeginWeight.
        /// </summary>
        public decimal? EndWeight
        {
            get { return _endWeight; }
            set
            {
                _endWeight = value;
                RaisePropertyChanged("EndWeight");
            }
        }
        private decimal? _priceValue;
        /// <summary>
        /// Price amount of the edited item; a new item sends 0 when this is null.
        /// </summary>
        public decimal? PriceValue
        {
            get { return _priceValue; }
            set
            {
                _priceValue = value;
                RaisePropertyChanged("PriceValue");
            }
        }
        private decimal? _unitWeight;
        public decimal? UnitWeight
        {
            get { return _unitWeight; }
            set
            {
                _unitWeight = value;
                RaisePropertyChanged("UnitWeight");
            }
        }

        private decimal? _unitPrice;
        public decimal? UnitPrice
        {
            get { return _unitPrice; }
            set
            {
                _unitPrice = value;
                RaisePropertyChanged("UnitPrice");
            }
        }

        /// <summary>
        /// SQL template for the price-list grid; its {0} slot takes either nothing or a
        /// parameterised name filter added by Query.
        /// </summary>
        public string BaseSql { get; set; }
        private bool _isDisplayM;
        /// <summary>
        /// True when the user holds the W_Price permission; set once in the constructor.
        /// </summary>
        public bool IsDisplayM
        {
            get { return _isDisplayM; }

            set
            {
                _isDisplayM = value;
                RaisePropertyChanged("IsDisplayM");
            }
        }

        private string _priceAuth;
        /// <summary>
        /// Visibility string that mirrors IsDisplayM, for elements that bind to a Visibility value
        /// instead of a bool.
        /// </summary>
        public string PriceAuth
        {
            get { return _priceAuth; }

            set
            {
                _priceAuth = value;
                RaisePropertyChanged("PriceAuth");
            }
        }

        private DataTable _price;
        /// <summary>
        /// Price-list grid data, replaced on every Query; PriceDelete removes rows from it in
        /// place.
        /// </summary>
        public DataTable Price
        {
            get { return _price; }
            set
            {
                _price = value;
                RaisePropertyChanged("Price");
            }
        }



        private DataTable _area;
        /// <summary>
        /// Area list of the selected price list, filled by PriceSelected.
        /// </summary>
        public DataTable Area
        {
            get { return _area; }
            set
            {
                _area = value;
                RaisePropertyChanged("Area");
            }
        }

        private DataTable _priceItem;
        /// <summary>
        /// Price items for the current PriceId, AreaId and CargoType, ordered by begin weight.
        /// </summary>
        public DataTable PriceItem
        {
            get { return _priceItem; }
            set
            {
                _priceItem = value;
                RaisePropertyChanged("PriceItem");
            }
        }

        private DataRowView _row;
        /// <summary>
        /// Item row currently selected in the view. The setter raises no notification, because the
        /// view writes it and the view model only reads it in PriceItemSelectionChanged and
        /// PriceItemsDelete.
        /// </summary>
        public DataRowView Row
        {
            get { return _row; }
            set { _row = value; }
        }

        /// <summary>
        /// -1 means no item is selected. The setter also refreshes IsModify and IsAdd, which are
        /// derived from this value.
        /// </summary>
        private int _priceItemSelectedIndex = -1;
        public int PriceItemSelectedIndex
        {
            get { return _priceItemSelectedIndex; }
            set
            {
                _priceItemSelectedIndex = value;
                RaisePropertyChanged("PriceItemSelectedIndex");
                RaisePropertyChanged("IsModify");
                RaisePropertyChanged("IsAdd");
            }
        }
        /// <summary>
        /// Shows the modify controls only while an item index is selected.
        /// </summary>
        public string IsModify
        {
            get
            {
                return this.PriceItemSelectedIndex != -1 ? "Visible" : "Collapsed";
            }
        }
        /// <summary>
        /// The reverse of IsModify: shows add controls when the index is -1, for example after
        /// Clear.
        /// </summary>
        public string IsAdd
        {
            get
            {
                return this.PriceItemSelectedIndex == -1 ? "Visible" : "Collapsed";
            }
        }

        private int? _priceId;
        /// <summary>
        /// Selected price-list id. Nearly every command needs it, and PriceSelected, LoadPriceItem,
        /// Copy and AreaSetting send it to the server.
        /// </summary>
        public int? PriceId
        {
            get { return _priceId; }
            set
            {
                _priceId = value;
                RaisePropertyChanged("PriceId");
            }
        }
        private int? _areaId;
        /// <summary>
        /// Selected area id; LoadPriceItem and Save need it.
        /// </summary>
        public int? AreaId
        {
            get { return _areaId; }
            set
            {
                _areaId = value;
                RaisePropertyChanged("AreaId");
            }
        }
        /// <summary>
        /// Cargo type code, 0, 1 or 2, matching TypeFile, TypePackage and TypeBag; it starts at 1,
        /// so the package option begins checked.
        /// </summary>
        private int? _cargoType = 1;
        public int? CargoType
        {
            get { return _cargoType; }

            set
            {
                // Raises the three radio-flag properties rather than CargoType, so the radio
                // buttons follow a value written to this property.
                _cargoType = value;

                RaisePropertyChanged("TypeFile");
                RaisePropertyChanged("TypePackage");
                RaisePropertyChanged("TypeBag");
            }
        }
        public bool? TypeFile
        {
            get { return _cargoType == 0; }
            set
            {
                // Only a true value stores code 0; a false from a radio being unchecked leaves the
                // cargo type unchanged, so the newly checked radio decides the value.
                if (value == true)
                {
                    _cargoType = 0;
                }
                RaisePropertyChanged("TypeFile");
                RaisePropertyChanged("TypePackage");
                RaisePropertyChanged("TypeBag");
            }
        }
        public bool? TypePackage
        {
            // Checked when the cargo code is 1; setting it to true stores 1.
            get { return _cargoType == 1; }
            set
            {
                if (value == true)
                {
                    _cargoType = 1;
                }
                RaisePropertyChanged("TypeFile");
                RaisePropertyChanged("TypePackage");
                RaisePropertyChanged("TypeBag");
            }
        }

        public bool? TypeBag
        {
            // Checked when the cargo code is 2; setting it to true stores 2.
            get { return _cargoType == 2; }
            set
            {
                if (value == true)
                {

                    _cargoType = 2;
                }

                RaisePropertyChanged("TypeFile");
                RaisePropertyChanged("TypePackage");
                RaisePropertyChanged("TypeBag");
            }
        }
        private int? _areaSelectedIndex;
        /// <summary>
        /// Index of the selected row in the area list; PriceSelected resets it to 0 after reloading
        /// areas.
        /// </summary>
        public int? AreaSelectedIndex
        {
            get { return _areaSelectedIndex; }
            set
            {
                _areaSelectedIndex = value;
                RaisePropertyChanged("AreaSelectedIndex");
            }
        }

        //构造函数是显示初始值
        public PriceListManagementViewModel()
        {

            // Permission check runs once, so a permission change shows only when the view model is
            // rebuilt.
            IsDisplayM = UserPermition.HasPermition("W_Price");
            if (IsDisplayM)
            {
                PriceAuth = "Visible";
            }
            else
            {
                PriceAuth = "Collapsed";
            }

            this.QueryCommand = new DelegateCommand<string>(this.Query);
            this.CreateCommand = new DelegateCommand(this.Create);
            this.ModifyCommand = new DelegateCommand(this.Modify);
            this.SaveCommand = new DelegateCommand(this.Save);
            this.CopyCommand = new DelegateCommand(this.Copy);
            this.PriceSelectedCommand = new DelegateCommand(this.PriceSelected);
            this.AreaSelectedCommand = new DelegateCommand(this.AreaSelected);
            this.AreaSettingCommand = new DelegateCommand(this.AreaSetting);
            this.PriceDeleteCommand = new DelegateCommand(this.PriceDelete);
            this.PriceItemSelectionChangedCommand = new DelegateCommand(this.PriceItemSelectionChanged);
            this.PriceItemsDeleteCommand = new DelegateCommand(this.PriceItemsDelete);
            this.DownloadTemplateCommand = new DelegateCommand(this.DownloadTemplate);
            this.ImportCommand = new DelegateCommand<string>(this.Import);
            this.RefreshCommand = new DelegateCommand(this.Refresh);
            this.ClearCommand = new DelegateCommand(this.Clear);
            // Changing the cargo type reloads items through the same query as area selection,
            // because items are filtered by list, area and cargo type together.
            this.CargoTypeSelectedCommand = new DelegateCommand(this.LoadPriceItem);


            this.SearchAction = Query;
            // Joins every type-1 price list to its most recently modified item, picked by
            // row_number over price_id ordered by modify_date descending and kept at rn = 1. The
            // (+) outer join keeps lists that have no items. A fuel fee of 0.15 comes back as the
            // text "15%", and a null or zero fuel fee as null. attr_fees is an empty column that
            // Query fills, and names sort by pinyin.
            BaseSql = @"select t.id,
                                       t.name,
                                       t.customs_fee,
                                       (case
                                         when t.fuel_fee is null or t.fuel_fee = 0 then
                                          null
                                         else
                                          (t.fuel_fee * 100) || '%'
                                       end) as fuel_fee,
                                       t.pick_fee,
                                       t.ship_fee,
                                       t.pack_fee,
                                       t.check_fee,
                                       t.other_fee,
                                       null as attr_fees,
                                       pi.modify_user,
                                       pi.modify_date
                                  from t_price t,
                                       (select *
                                                  from ( select pi.price_id,
                                                pi.modify_user,
                                                pi.modify_date,
                                                row_number() over(partition by pi.price_id order by pi.modify_date desc) rn
                                           from T_PRICE_ITEM pi)
                                                 where rn = 1) pi
                                 where t.id = pi.price_id(+)
                                   and t.type = 1 {0} order by nlssort(t.name,'NLS_SORT=SCHINESE_PINYIN_M')";

        }

        /// <summary>
        /// 获取价目表
        /// </summary>
        /// <param name="str"></param>
        public void Query(string str)
        {
            // With empty or null text the template gets no filter. Text "abc" becomes the
            // parameter "%abc%" and the clause "and t.name like ?", so the search text is bound as
            // a parameter and never placed into the SQL string.
            object[] parameters = new object[0];
            if (!string.IsNullOrEmpty(str))
            {
                parameters = new object[] { "%" + str + "%" };
                str = "and t.name like ?";
            }
            // string.Format writes an empty string for a null argument, so a null search yields
            // the unfiltered query.
            string sql = string.Format(BaseSql, str);
            DataTable price = parameters.Length > 0
                ? DataAccess.DataRequest.Query(sql, parameters, DataColumnUtils.IsSelectedDefaultFalse)
                : DataAccess.DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
            // Builds the ATTR_FEES text for each list row: a "label:value" line for each fee that
            // is present, joined by CRLF. For example, customs 5, fuel "15%" and the rest null or
            // 0 give two lines, customs first, then fuel.
            foreach (DataRow dataRow in price.Rows)
            {
                var attrFees = "";

                //附加费
                var customs_fee = Converter.Convert<decimal?>(dataRow["CUSTOMS_FEE"]); //关税
                // Fuel is read as text because the SQL already turned it into a percentage string
                // and turned zero into null, so an emptiness check is enough for it.
                var fuel_fee = Converter.Convert<string>(dataRow["FUEL_FEE"]); //燃油费
                var pick_fee = Converter.Convert<decimal?>(dataRow["PICK_FEE"]); //上门费
                var ship_fee = Converter.Convert<decimal?>(dataRow["SHIP_FEE"]); //派送费
                var pack_fee = Converter.Convert<decimal?>(dataRow["PACK_FEE"]); //包装费
                var check_fee = Converter.Convert<decimal?>(dataRow["CHECK_FEE"]); //验视费
                var other_fee = Converter.Convert<decimal?>(dataRow["OTHER_FEE"]); //其他
                #region 附加费说明
                // Null and zero fees are both left out; the numeric fees are written with their
                // default decimal formatting.
                if (customs_fee != null && customs_fee != 0)
                {
                    attrFees = attrFees + Language.Get("Lang.CustomsFee") + ":" + customs_fee;
                }
                if (!string.IsNullOrEmpty(fuel_fee))
                {
                    // A separator goes in only when earlier text exists, so the summary never
                    // begins with a blank line.
                    if (!string.IsNullOrEmpty(attrFees))
                    {
                        attrFees = attrFees + "\r\n";
                    }
                    attrFees = attrFees + Language.Get("Lang.FuelFee") + ":" + fuel_fee;
                }
                if (pick_fee != null && pick_fee != 0)
                {
                    if (!string.IsNullOrEmpty(attrFees))
                    {
                        attrFees = attrFees + "\r\n";
                    }
                    attrFees = attrFees + Language.Get("Lang.PickFee") + ":" + pick_fee;
                }
                if (ship_fee != null && ship_fee != 0)
                {
                    if (!string.IsNullOrEmpty(attrFees))
                    {
                        attrFees = attrFees + "\r\n";
                    }
                    attrFees = attrFees + Language.Get("Lang.ShipFee") + ":" + ship_fee;
                }
                if (pack_fee != null && pack_fee != 0)
                {
                    if (!string.IsNullOrEmpty(attrFees))
                    {
                        attrFees = attrFees + "\r\n";
                    }
                    attrFees = attrFees + Language.Get("Lang.PackFee") + ":" + pack_fee;
                }
                if (check_fee != null && check_fee != 0)
                {
                    if (!string.IsNullOrEmpty(attrFees))
                    {
                        attrFees = attrFees + "\r\n";
                    }
                    attrFees = attrFees + Language.Get("Lang.CheckFee") + ":" + check_fee;
                }
                if (other_fee != null && other_fee != 0)
                {
                    if (!string.IsNullOrEmpty(attrFees))
                    {
                        attrFees = attrFees + "\r\n";
                    }
                    attrFees = attrFees + Language.Get("Lang.OtherFee") + ":" + other_fee;
                }
                #endregion

                // Writing into the null attr_fees column works because the SQL created that
                // column.
                dataRow["ATTR_FEES"] = attrFees;
            }
            // The table is assigned only after all rows are filled, so the grid receives it
            // complete in one change notice.
            Price = price;
        }

        /// <summary>
        /// 当点击价目表时，获取可用分区
        /// </summary>
        public void PriceSelected()
        {
            // Groups area rows by area_id, discount and volumetric method, and concatenates the
            // names of all rows in a group with wm_concat. A discount of 0.9 shows as "90%", and a
            // null or zero discount shows as null.
            string sql = @"select t.area_id,wm_concat(t.name) as area_name,
                                   (case
                                     when t.discount is null or t.discount = 0 then
                                      null
                                     else
                                      (t.discount * 100) || '%'
                                   end) as discount,
                                     t.VOLUMETRIC_METHOD from t_area t where t.price_id = ? group by t.area_id,t.discount,t.VOLUMETRIC_METHOD";
            Area = DataAccess.DataRequest.Query(sql, new object[] { PriceId }, DataColumnUtils.IsSelectedDefaultFalse);
            // Sets the selection to the first area row of the new list.
            AreaSelectedIndex = 0;
        }

        /// <summary>
        /// 当点击某一分区时，获取分区下的报价
        /// </summary>
        public void AreaSelected()
        {
            // Area selection has no logic of its own; it relies on the view having already written
            // AreaId before the command runs.
            LoadPriceItem();
        }

        /// <summary>
        /// 加载报价
        /// </summary>
        public void LoadPriceItem()
        {
            // Reads the price items of one list, one area and one cargo type in begin-weight
            // order; if any of the three ids is null, the matching equality test has no match, so
            // no rows come back.
            string sql = @"
                        select t.price_id,
                               t.area_id,
                               t.cargo_type,
                               t.id,
                               t.begin_weight,
                               t.end_weight,
                               t.price,
                               t.price_type,
                               t.unit_weight,
                               t.unit_price
                          from t_price_item t
                         where t.price_id = ?
                           and t.area_id = ?
                           and t.cargo_type = ?
                      order by t.begin_weight
                        ";
            PriceItem = DataAccess.DataRequest.Query(sql, new object[] { PriceId, AreaId, CargoType }, DataColumnUtils.IsSelectedDefaultFalse);
        }

        /// <summary>
        /// 当报价列表选择某一元素时，让编辑区对应表头显示该元素内容
        /// </summary>
        public void PriceItemSelectionChanged()
        {
            // A null Row resets the edit area to blank values with type 0, which shows the
            // total-price title and hides the others.
            if (Row == null)
            {
                PriceItemId = null;
                PriceType = 0;
                BeginWeight = null;
                EndWeight = null;
                PriceValue = null;
                UnitWeight = null;
                UnitPrice = null;
            }
            else
            {
                // Copies the selected row into the bound edit fields. Setting PriceType here also
                // switches which titles are visible.
                PriceItemId = Converter.Convert<int?>(_row["ID"]);
                PriceType = Converter.Convert<int?>(_row["PRICE_TYPE"]);
                BeginWeight = Converter.Convert<decimal?>(_row["BEGIN_WEIGHT"]);
                EndWeight = Converter.Convert<decimal?>(_row["END_WEIGHT"]);
                PriceValue = Converter.Convert<decimal?>(_row["PRICE"]);
                UnitWeight = Converter.Convert<decimal?>(_row["UNIT_WEIGHT"]);
                UnitPrice = Converter.Convert<decimal?>(_row["UNIT_PRICE"]);
            }

        }

        /// <summary>
        /// 保存该行报价，如果是新增则增加，如果是修改则修改
        /// </summary>
        public void Save()
        {
            // Save checks the selection in a fixed order, list, then area, then cargo type, and
            // reports only the first one missing.
            if (PriceId == null)
            {
                MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.PriceList"));
                return;
            }

            if (AreaId == null)
            {
                MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.Partition"));
                return;
            }

            if (CargoType == null)
            {
                MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.CargoType"));
                return;
            }

            // A null PriceItemId, as set by PriceItemSelectionChanged when no row is selected,
            // means a new item.
            if (PriceItemId == null)//新增
            {
                // For a new item, a missing price, unit weight or unit price is sent as 0, while
                // the weights and the type are required and checked just below.
                var data = new
                {
                    priceId = PriceId,
                    areaId = AreaId,
                    cargoType = CargoType,
                    beginWeight = BeginWeight,
                    endWeight = EndWeight,
                    price = PriceValue ?? 0,
                    priceType = PriceType,
                    unitWeight = UnitWeight ?? 0,
                    unitPrice = UnitPrice ?? 0,
                    memo = "",
                };
                if (data.beginWeight == null)
                {
                    MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.WeightBegin"));
                    return;
                }
                if (data.endWeight == null)
                {
                    MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.WeightEnd"));
                    return;
                }
                // The type is null only when the selected row had no PRICE_TYPE value, because a
                // null Row sets it to 0.
                if (data.priceType == null)
                {
                    MessageBox.Show("Invalid price type");
                    return;
                }

                string json = JsonConvert.SerializeObject(data);
                // Success is judged only by Status equal to "success"; any other status shows the
                // server message after the failure text.
                Result<int?> result = DataAccess.DataRequest.Post<int?>("/price/addItem", json, 300000, true);
                if (result.Status == "success")
                {
                    Toast.Show(Language.Get("Lang.SaveSuccess"));
                    // Reloads the item grid, then re-syncs the edit area from whatever Row the
                    // view now holds.
                    LoadPriceItem();
                    PriceItemSelectionChanged();
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result.Message);
                }
            }
            else
            {
                // An update sends the edited values as they are, with no required checks and no
                // defaulting to 0, unlike the add branch.
                var data = new
                {
                    id = PriceItemId,
                    priceId = PriceId,
                    areaId = AreaId,
                    cargoType = CargoType,
                    beginWeight = BeginWeight,
                    endWeight = EndWeight,
                    price = PriceValue,
                    priceType = PriceType,
                    unitWeight = UnitWeight,
                    unitPrice = UnitPrice,
                    memo = "",
                };
                string json = JsonConvert.SerializeObject(data);
                Result<int?> result = DataAccess.DataRequest.Post<int?>("/price/updateItem", json, 300000, true);
                if (result.Status == "success")
                {
                    Toast.Show(Language.Get("Lang.SaveSuccess"));
                    LoadPriceItem();
                    PriceItemSelectionChanged();
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result.Message);
                }
            }
        }

        /// <summary>
        /// 清空编辑区
        /// </summary>
        public void Clear()
        {
            // Only resets the selected index; the edit fields are cleared only if the view's
            // deselection leads to PriceItemSelectionChanged.
            PriceItemSelectedIndex = -1;
        }

        /// <summary>
        /// 打开新建价目表的弹出页面，关闭后刷新价目表
        /// </summary>
        public void Create()
        {
            // A null Id on the dialog's view model puts it in create mode; the price list is
            // requeried only when the dialog returns true.
            PriceListEditWindow window = new PriceListEditWindow();
            (window.DataContext as PriceListEditViewModel).Id = null;
            if (window.ShowDialog() == true)
            {
                Query("");
            }
        }

        /// <summary>
        /// 打开修改价目表的弹出页面，关闭后刷新价目表
        /// </summary>
        public void Modify()
        {
            // Modify requeries the price lists whatever the dialog returns, unlike Create.
            if (PriceId == null)
            {
                MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                return;
            }
            PriceListEditWindow window = new PriceListEditWindow();
            (window.DataContext as PriceListEditViewModel).Id = PriceId;
            window.ShowDialog();
            Query("");
        }

        /// <summary>
        /// 复制价目表，如果复制的价目表名已经存在则无法复制，复制后刷新价目表
        /// </summary>
        public void Copy()
        {
            if (PriceId == null)
            {
                MessageBox.Show(Language.Get("Lang.Tips.SelectedItemRequired"));
                return;
            }

            // type 1 matches the t.type = 1 filter in BaseSql, so the copy appears in this
            // screen's list after the requery.
            var data = new
            {
                Id = PriceId
                , type = 1
            };
            string json = JsonConvert.SerializeObject(data);
            // The server decides whether the copy is allowed; its message is shown on failure.
            Result<int?> result = DataAccess.DataRequest.Post<int?>("/price/copy", json, 300000, true);
            if (result.Status == "success")
            {
                Toast.Show(Language.Get("Lang.DoSuccess"));
                Query("");
            }
            else
            {
                MessageBox.Show(Language.Get("Lang.DoFailed") + " " + result.Message);
            }
        }

        /// <summary>
        /// 打开分区设置的弹出页面
        /// </summary>
        public void AreaSetting()
        {
            // The null check allows PriceId.Value to be read below.
            if (PriceId == null)
            {
                MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.PriceList"));
                return;
            }
            PriceListAreaSettingWindow window = new PriceListAreaSettingWindow();
            (window.DataContext as PriceListAreaSettingViewModel).Id = PriceId.Value;
            window.ShowDialog();
            // Reloads the areas after the dialog closes, since the dialog may have changed them.
            PriceSelected();
        }

        /// <summary>
        /// 删除价目表
        /// </summary>
        public void PriceDelete()
        {
            try
            {
                // The delete endpoint takes a JSON array of {"id": n} objects; here it holds a
                // single entry.
                List<dynamic> list = new List<dynamic>();
                Dictionary<string, long> data = new Dictionary<string, long>();
                data.Add("id", long.Parse(PriceId.ToString()));
                list.Add(data);
                string json = JsonConvert.SerializeObject(list);
                // Nothing is posted unless the user confirms with OK.
                var answer = MessageBox.Show(Language.Get("Lang.Alert.ConfirmDeleteSelected", "Lang.Permission.R_Price"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                if (answer == MessageBoxResult.OK)
                {
                    Result<int?> result = DataAccess.DataRequest.Post<int?>("/price/delete", json, 300000, true);
                    if (result.Status == "success")
                    {
                        Toast.Show(Language.Get("Lang.DeleteSuccess"));
                        // On success the deleted list is removed from the local table instead of
                        // requerying, by matching ID against PriceId.
                        List<DataRow> drlist = Price.AsEnumerable().Where((i) => Converter.Convert<int?>(i["ID"]) == PriceId).ToList();
                        foreach (DataRow item in drlist)
                        {
                            Price.Rows.Remove(item);
                        }
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + result.Message);
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any exception in this method, including one from parsing the id, ends in a
                // message box showing the exception text.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 删除报价列表中某行报价
        /// </summary>
        public void PriceItemsDelete()
        {
            try
            {
                // Needs a selected row, because the id to delete is read from it.
                if (Row == null)
                {
                    MessageBox.Show(Language.Get("Lang.PleaseCheckTheData"));
                    return;
                }
                List<dynamic> list = new List<dynamic>();
                Dictionary<string, long> data = new Dictionary<string, long>();
                // Uses the same one-entry array payload as PriceDelete, sent to the item endpoint.
                data.Add("id", Converter.Convert<long>(Row["ID"]));
                list.Add(data);
                string json = JsonConvert.SerializeObject(list);
                Result<int?> result = DataAccess.DataRequest.Post<int?>("/price/deleteItem", json, 300000, true);
                if (result.Status == "success")
                {
                    Toast.Show(Language.Get("Lang.DeleteSuccess"));
                    // Reads list, area and cargo type back from the deleted row, which Row still
                    // holds, so the reload below shows the same group the item came from.
                    PriceId = Converter.Convert<int?>(_row["PRICE_ID"]);
                    AreaId = Converter.Convert<int?>(_row["AREA_ID"]);
                    CargoType = Converter.Convert<int?>(_row["CARGO_TYPE"]);
                    LoadPriceItem();
                }
                else
                {
                    MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + result.Message);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Imports price items from an Excel file into the selected price list as one batch; the
        /// area of each item comes from the sheet, so no area selection is required.
        /// </summary>
        public void Import(string type)
        {

            if (PriceId == null)
            {
                MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.PriceList"));
                return;
            }
            if (CargoType == null)
            {
                MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.CargoType"));
                return;
            }
            OpenFileDialog dlg = new OpenFileDialog();
            // The file filter allows .xls and .xlsx files.
            dlg.Filter = "Excel文件|*.xls;*.xlsx";
            if (dlg.ShowDialog() == true)
            {
                // Maps the localized header texts to column names, so the template headers must
                // match the current language's labels.
                Dictionary<string, string> map = new Dictionary<string, string>();
                map.Add("IsSelected", "IsSelected");
                map.Add(Language.Get("Lang.WeightBegin"), "BEGIN_WEIGHT");
                map.Add(Language.Get("Lang.WeightEnd"), "END_WEIGHT");
                map.Add(Language.Get("Lang.Price"), "PRICE");
                map.Add(Language.Get("Lang.Types"), "PRICE_TYPE");
                map.Add(Language.Get("Lang.UnitWeight"), "UNIT_WEIGHT");
                map.Add(Language.Get("Lang.UnitPrice"), "UNIT_PRICE");
                map.Add(Language.Get("Lang.Partition"), "AREA_ID");
                DataTable dataTable;
                // "ImportMore" passes "Area" to ExcelHelper; any other mode passes an empty
                // string.
                if (type == "ImportMore")
                {
                    dataTable = ExcelHelper.ExcelToTable(dlg.FileName, map, "Area");
                }
                else
                {
                    dataTable = ExcelHelper.ExcelToTable(dlg.FileName, map, "");
                }

                List<dynamic> list = new List<dynamic>();
                foreach (DataRow dr in dataTable.Rows)
                {
                    int? priceType = null;
                    // Each of the four fixed type labels maps to a code 0 to 3, matching the
                    // PriceType visibility rules; any other cell value leaves the type null.
                    switch (dr["PRICE_TYPE"] as string)
                    {
                        case "速查": priceType = 0; break;
                        case "总乘": priceType = 1; break;
                        case "递增": priceType = 2; break;
                        case "直乘": priceType = 3; break;
                    }
                    // Every row takes PriceId and CargoType from the current selection, so one
                    // import writes a single list and a single cargo type.
                    var data = new
                    {
                        priceId = PriceId,
                        areaId = Converter.Convert<decimal?>(dr["AREA_ID"]),
                        cargoType = CargoType,
                        beginWeight = Converter.Convert<decimal?>(dr["BEGIN_WEIGHT"]),
                        endWeight = Converter.Convert<decimal?>(dr["END_WEIGHT"]),
                        price = Converter.Convert<decimal?>(dr["PRICE"]),
                        priceType = priceType,
                        unitWeight = Converter.Convert<decimal?>(dr["UNIT_WEIGHT"]),
                        unitPrice = Converter.Convert<decimal?>(dr["UNIT_PRICE"]),
                        memo = "",
                    };
                    list.Add(data);
                }

                // All rows are read before the confirmation, and nothing is posted if the user
                // cancels.
                var answer = MessageBox.Show(Language.Get("Lang.ConfirmExportAll"), Language.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                if (answer == MessageBoxResult.OK)
                {
                    string json = JsonConvert.SerializeObject(list);
                    // All rows go in one request, so the server handles the whole sheet in a
                    // single call.
                    Result<int?> result = DataAccess.DataRequest.Post<int?>("/price/addBatchItem", json, 300000, true);
                    if (result.Status == "success")
                    {
                        Toast.Show(Language.Get("Lang.SaveSuccess"));
                        LoadPriceItem();
                        PriceItemSelectionChanged();
                    }
                    else
                    {
                        MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result.Message);
                    }
                }
            }
        }
        /// <summary>
        /// Lets the user pick a template, then hands its file name and local path to ExportUtils.
        /// </summary>
        public void DownloadTemplate()
        {
            PriceTemplateWindow window = new PriceTemplateWindow();
            window.ShowDialog();
            if (window.DialogResult == true)
            {
                string value = (window.DataContext as PriceTemplateViewModel).PriceTemplate;
                string name = string.Format("{0}", value);
                // The path is the current working directory plus "\ExcelTemplate\" and the chosen
                // name; for example, "a.xls" becomes "<cwd>\ExcelTemplate\a.xls".
                string path = System.IO.Directory.GetCurrentDirectory() + string.Format("\\{0}{1}", "ExcelTemplate\\", value);
                ExportUtils.DownloadTemplate(name, path);
            }
        }
        /// <summary>
        /// Reloads every price list with no name filter and drops any active search.
        /// </summary>
        public void Refresh()
        {
            Query("");
        }

    }
}
