/*
 * Edits the areas of one price list, where an area is the set of t_area rows that share a price
 * list id and an area number, with one row per destination. Id must be set before Load, which
 * lists each area number with its destination names. AreaSelected then loads that area's rows into
 * the destination check marks, Discount and VolumetricMethod. Save and Delete both go through
 * DeleteRows, so saving an area replaces all of its rows, and both refresh the list afterwards.
 * AreaId is the shared state that AreaRows, Save and Delete act on.
 */
using Common.Price.Data;
using Common.Price.Models;
using Common.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace Common.Price.ViewModels
{
    /// <summary>
    /// 分区设置：一个分区是 t_area 中同一价目表、同一分区号的若干行，每行一个目的地
    /// </summary>
    public class PriceListAreaSettingViewModel : NotificationObject
    {
        public DelegateCommand NewCommand { get; private set; }
        public DelegateCommand SaveCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }
        public DelegateCommand<Window> CloseCommand { get; private set; }

        /// <summary>
        /// One row per area number, filled by Load; New reads it to pick the next number.
        /// </summary>
        private DataTable _area;
        private int? _areaId;
        /// <summary>
        /// Held as a percentage for display, while t_area holds it as a fraction.
        /// </summary>
        private decimal? _discount;
        private int? _volumetricMethod;

        /// <summary>
        /// 价目表ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 价目表的分区
        /// </summary>
        public DataTable Area
        {
            get { return _area; }
            set { _area = value; RaisePropertyChanged("Area"); }
        }

        /// <summary>
        /// 分区号
        /// </summary>
        public int? AreaId
        {
            get { return _areaId; }
            set { _areaId = value; RaisePropertyChanged("AreaId"); }
        }

        /// <summary>
        /// 折扣(%)
        /// </summary>
        public decimal? Discount
        {
            get { return _discount; }
            set { _discount = value; RaisePropertyChanged("Discount"); }
        }

        /// <summary>
        /// 计泡方式
        /// </summary>
        public int? VolumetricMethod
        {
            get { return _volumetricMethod; }
            set { _volumetricMethod = value; RaisePropertyChanged("VolumetricMethod"); }
        }

        /// <summary>
        /// 目的地，勾选的属于当前分区
        /// </summary>
        public IList<DestinationModel> Destinations { get; private set; }

        public PriceListAreaSettingViewModel()
        {
            NewCommand = new DelegateCommand(New);
            SaveCommand = new DelegateCommand(Save);
            DeleteCommand = new DelegateCommand(Delete);
            CloseCommand = new DelegateCommand<Window>(w => w.Close());
            // Built once; selecting, creating or saving an area only toggles the IsSelected flags
            // of these same objects.
            Destinations = new Destination().ProvideValue();
        }

        public void Load()
        {
            // wm_concat joins each area's destination names into one area_name value, so the list
            // shows one line per area number.
            string sql = "select t.area_id,wm_concat(t.name) as area_name from t_area t where t.price_id = ? group by t.area_id order by t.area_id";
            Area = DataAccess.DataRequest.Query(sql, new object[] { Id });
        }

        private DataTable AreaRows()
        {
            // Filters on both Id and the current AreaId, so AreaId must be set first; AreaSelected
            // and DeleteRows rely on this.
            string sql = "select t.id,t.name,t.discount,t.volumetric_method from t_area t where t.price_id = ? and t.area_id = ?";
            return DataAccess.DataRequest.Query(sql, new object[] { Id, AreaId });
        }

        /// <summary>
        /// 选中分区时，勾选它的目的地
        /// </summary>
        /// <param name="areaId">选中的分区号，没有选中时为空</param>
        public void AreaSelected(object areaId)
        {
            // A null argument means nothing is selected, so the current area and check marks stay
            // as they were.
            if (areaId == null)
            {
                return;
            }
            AreaId = Converter.Convert<int?>(areaId);
            var rows = AreaRows();
            if (rows == null)
            {
                return;
            }
            // Destinations are matched to rows by name, not by id.
            var names = rows.AsEnumerable().Select(r => r["NAME"].ToString()).ToList();
            foreach (var destination in Destinations)
            {
                destination.IsSelected = names.Contains(destination.Name);
            }
            // Discount and method come from the first row only, since Save writes the same values
            // to every row of an area; an area with no rows gives null for both.
            var discount = rows.Rows.Count > 0 ? Converter.Convert<decimal?>(rows.Rows[0]["DISCOUNT"]) : null;
            // The stored fraction is shown as a percentage rounded to two places, e.g. 0.855
            // becomes 85.50.
            Discount = discount == null ? (decimal?)null : Math.Round(discount.Value * 100, 2);
            VolumetricMethod = rows.Rows.Count > 0 ? Converter.Convert<int?>(rows.Rows[0]["VOLUMETRIC_METHOD"]) : null;
        }

        /// <summary>
        /// 新分区：下一个分区号，清空目的地
        /// </summary>
        public void New()
        {
            // The next number is the highest AREA_ID plus one, with null ids counted as 0: areas
            // 1, 2 and 5 give 6, and a null or empty Area gives 1.
            AreaId = (Area?.AsEnumerable().Select(r => Converter.Convert<int?>(r["AREA_ID"]) ?? 0).DefaultIfEmpty(0).Max() ?? 0) + 1;
            foreach (var destination in Destinations)
            {
                destination.IsSelected = false;
            }
            Discount = null;
            VolumetricMethod = null;
        }

        /// <summary>
        /// 保存分区：删除原有的行，每个勾选的目的地新增一行
        /// </summary>
        public void Save()
        {
            if (AreaId == null)
            {
                MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.Partition"));
                return;
            }
            // Checked destinations without an Id are left out.
            var selected = Destinations.Where(d => d.IsSelected && d.Id != null).ToList();
            if (selected.Count == 0)
            {
                MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.Destination"));
                return;
            }
            // The area's existing rows are removed first so the new set replaces them; if removal
            // fails, nothing is added.
            if (!DeleteRows())
            {
                return;
            }
            foreach (var destination in selected)
            {
                // Discount goes back to a fraction rounded to four places, e.g. 85.5 becomes
                // 0.855, and each checked destination gets its own row with the same area values.
                var data = new
                {
                    priceId = Id,
                    areaId = AreaId,
                    name = destination.Name,
                    discount = Discount == null ? (decimal?)null : Math.Round(Discount.Value / 100, 4),
                    volumetricMethod = VolumetricMethod
                };
                Result<int?> result = DataAccess.DataRequest.Post<int?>("/area/add", JsonConvert.SerializeObject(data));
                // The first failed add stops the loop, shows the server message and reloads the
                // list so it reflects what was stored.
                if (result == null || result.Status != Result<int?>.SUCCESS)
                {
                    MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result?.Message);
                    Load();
                    return;
                }
            }
            Toast.Show(Language.Get("Lang.SaveSuccess"));
            Load();
        }

        public void Delete()
        {
            if (AreaId == null)
            {
                MessageBox.Show(Language.Get("Lang.Alert.Select", "Lang.Partition"));
                return;
            }
            if (DeleteRows())
            {
                Toast.Show(Language.Get("Lang.DeleteSuccess"));
                Load();
                // New runs after Load so the next area number is computed from the refreshed list.
                New();
            }
        }

        /// <summary>
        /// Returns false when the rows can't be read or the server rejects the delete. Returns true
        /// when the area had no rows (such as a new number) or all of them were deleted. Failures
        /// show their own message.
        /// </summary>
        private bool DeleteRows()
        {
            var rows = AreaRows();
            if (rows == null)
            {
                return false;
            }
            if (rows.Rows.Count == 0)
            {
                return true;
            }
            // Posts a JSON array with one object per row, like [{"id": 12}].
            var list = rows.AsEnumerable().Select(r => new Dictionary<string, long> { { "id", Converter.Convert<long>(r["ID"]) } }).ToList();
            Result<int?> result = DataAccess.DataRequest.Post<int?>("/area/delete", JsonConvert.SerializeObject(list));
            if (result == null || result.Status != Result<int?>.SUCCESS)
            {
                MessageBox.Show(Language.Get("Lang.DeleteFailed") + " " + result?.Message);
                return false;
            }
            return true;
        }
    }
}
