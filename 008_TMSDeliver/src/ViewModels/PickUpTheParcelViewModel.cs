/*
 * Backs the pickup confirmation page. Query builds a parameterized order lookup from the delivery
 * code and waybill number and stores the returned row in Dic. ConfirmReceipt posts a status update
 * for that row's ID and then queries again, so Dic carries the state from the lookup to the
 * confirmation. Both commands use the shared DataRequest that the plugin's Started call sets up.
 */
using Common;
using Common.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using TMS.Deliver.Include;

namespace TMS.Deliver.ViewModels
{
    /// <summary>
    /// 取件确认
    /// </summary>
    public class PickUpTheParcelViewModel : NotificationObject
    {
        public PickUpTheParcelViewModel()
        {
            QueryCommand = new DelegateCommand(Query);
            ConfirmReceiptCommand = new DelegateCommand(ConfirmReceipt);
        }

        /// <summary>
        /// 访问数据key
        /// </summary>
        private Dictionary<string, object> _dic;

        /// <summary>
        /// 配送码
        /// </summary>
        private string _deliveryCode;

        /// <summary>
        /// 单号
        /// </summary>
        private string _number;

        public DelegateCommand QueryCommand { get; private set; }

        public DelegateCommand ConfirmReceiptCommand { get; private set; }


        /// <summary>
        /// 访问数据key
        /// </summary>
        public Dictionary<string, object> Dic
        {
            get { return _dic; }
            set
            {
                _dic = value;
                RaisePropertyChanged(nameof(Dic));
            }
        }

        /// <summary>
        /// 配送码
        /// </summary>
        public string DeliveryCode
        {
            get { return _deliveryCode; }
            set
            {
                _deliveryCode = value;
                RaisePropertyChanged(nameof(DeliveryCode));
            }
        }

        /// <summary>
        /// 单号
        /// </summary>
        public string Number
        {
            get { return _number; }
            set
            {
                _number = value;
                RaisePropertyChanged(nameof(Number));
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void Query()
        {
            try
            {
                // The 1=1 predicate lets each optional filter be appended with a leading "and".
                string sql = @"
                                select 
                                       t.id,
                                       t.waybill_num,
                                       t.status,
                                       t.oper_memo,
                                       t.create_date,
                                       t.sign_date,
                                       t.memo,
                                       t.receiver_name,
                                       t.receiver_addr,
                                       t.receiver_city,
                                       t.receiver_postcode,
                                       t.receiver_province,
                                       t.receiver_country,
                                       t.receiver_phone,
                                       t.receiver_sms,
                                       t.receiver_id_number,
                                       t.receiver_tax_number,
                                       t.receiver_email,
                                       t.receiver_unit,
                                       t.delivery_code
                                  from t_order t where 1=1 ";

                // Placeholders and arguments are appended in the same order, so each ? lines up
                // with its value; with both fields empty the query has no filter at all.
                List<string> args = new List<string>();

                if (!string.IsNullOrEmpty(DeliveryCode))
                {
                    sql += @" and t.delivery_code=?";
                    args.Add(DeliveryCode);
                }

                if (!string.IsNullOrEmpty(Number))
                {
                    sql += @" and t.waybill_num=?";
                    args.Add(Number);
                }

                // ConfirmReceipt later reads this dictionary by the upper-case keys ID and
                // WAYBILL_NUM.
                Dic = Include.DataAccess.DataRequest.QueryDictionary(sql, args.ToArray(), true);
            }
            catch(Exception ex)
            {
                // Any failure is shown to the user and leaves Dic unchanged, because the
                // assignment is never reached.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 确认收货
        /// </summary>
        private void ConfirmReceipt()
        {
            // The null-conditional covers both cases: no lookup has run yet (Dic is null), or the
            // row's ID value is null.
            if (Dic?["ID"] == null)
            {
                MessageBox.Show(Language.Get("Lang.NoOrder"));
                return;
            }
            // The ID is converted from its string form to a nullable int and sent with status 30.
            string body = JsonConvert.SerializeObject(new
            {
                ID = Converter.Convert<int?>(Dic["ID"].ToString()),
                STATUS = 30
            });

            // Posts the JSON body to the order update endpoint; the result's Status and Message
            // decide which feedback the user sees.
            var result = Include.DataAccess.DataRequest.Post<int?>("/order/update", body, 300000, true);

            if (result.Status == "success")
            {
                Toast.Show(Language.Get("Lang.SaveSuccess"));
                // Copying the order's waybill number into Number makes the following Query also
                // filter by this order's waybill.
                Number = Dic["WAYBILL_NUM"].ToString();
            }
            else
            {
                MessageBox.Show(Language.Get("Lang.SaveFailed") + result.Message);
            }

            // Query runs after both success and failure, reloading Dic with the order's current
            // state.
            Query();
        }
    }
}
