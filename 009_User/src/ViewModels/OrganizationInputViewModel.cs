/*
 * Edits one organization in a dialog. With Id set, Load reads the row into the bound properties.
 * Save checks the name and posts all fields as JSON, to the add endpoint when Id is null or to
 * update otherwise. It closes with DialogResult true only after the server reports success. Cancel
 * closes with false, so the caller can tell whether anything was saved.
 */
using Common;
using Common.Utils;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using System.Windows;
using User.Data;

namespace User.ViewModels
{
    /// <summary>
    /// 组织的新增与修改：有 Id 时打开即加载该组织
    /// </summary>
    public class OrganizationInputViewModel : NotificationObject
    {
        public DelegateCommand<Window> SaveCommand { get; private set; }
        public DelegateCommand<Window> CancelCommand { get; private set; }

        private string _name;
        private string _alias;
        private string _type;
        private string _address;
        private string _contact;
        private string _phone;
        private string _memo;

        /// <summary>
        /// Null means a new organization. It also selects the add endpoint in Save and is sent as a
        /// null id.
        /// </summary>
        public int? Id { get; set; }

        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("Name"); }
        }

        public string Alias
        {
            get { return _alias; }
            set { _alias = value; RaisePropertyChanged("Alias"); }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; RaisePropertyChanged("Type"); }
        }

        public string Address
        {
            get { return _address; }
            set { _address = value; RaisePropertyChanged("Address"); }
        }

        public string Contact
        {
            get { return _contact; }
            set { _contact = value; RaisePropertyChanged("Contact"); }
        }

        public string Phone
        {
            get { return _phone; }
            set { _phone = value; RaisePropertyChanged("Phone"); }
        }

        public string Memo
        {
            get { return _memo; }
            set { _memo = value; RaisePropertyChanged("Memo"); }
        }

        public OrganizationInputViewModel()
        {
            SaveCommand = new DelegateCommand<Window>(Save);
            CancelCommand = new DelegateCommand<Window>(Cancel);
        }

        public void Load()
        {
            // A new organization has nothing to load, so the fields keep their defaults.
            if (Id == null)
            {
                return;
            }
            // The returned row is read by upper-case keys, and a missing row leaves the fields
            // unchanged.
            string sql = "select t.id,t.name,t.alias,t.type,t.address,t.contact,t.phone,t.memo from t_organization t where t.id = ?";
            var row = DataAccess.DataRequest.QueryDictionary(sql, new object[] { Id });
            if (row == null)
            {
                return;
            }
            // Each assignment raises a change notification, so the form refreshes after Load.
            Name = Converter.Convert<string>(row["NAME"]);
            Alias = Converter.Convert<string>(row["ALIAS"]);
            Type = Converter.Convert<string>(row["TYPE"]);
            Address = Converter.Convert<string>(row["ADDRESS"]);
            Contact = Converter.Convert<string>(row["CONTACT"]);
            Phone = Converter.Convert<string>(row["PHONE"]);
            Memo = Converter.Convert<string>(row["MEMO"]);
        }

        public void Save(Window window)
        {
            // Name is the only required field, and whitespace-only counts as empty.
            if (string.IsNullOrWhiteSpace(Name))
            {
                MessageBox.Show(Language.Get("Lang.Alert.Required", "Lang.Name"));
                return;
            }
            // Every field is sent as it stands, including id, which is null for a new
            // organization.
            var data = new { id = Id, name = Name, alias = Alias, type = Type, address = Address, contact = Contact, phone = Phone, memo = Memo };
            string json = JsonConvert.SerializeObject(data);
            Result<int?> result = DataAccess.DataRequest.Post<int?>(Id == null ? "/organization/add" : "/organization/update", json);
            // The window closes only on success. On failure it stays open with the entered values,
            // and the message suffix is empty when no result came back.
            if (result != null && result.Status == Result<int?>.SUCCESS)
            {
                Toast.Show(Language.Get("Lang.SaveSuccess"));
                window.DialogResult = true;
                window.Close();
            }
            else
            {
                MessageBox.Show(Language.Get("Lang.SaveFailed") + " " + result?.Message);
            }
        }

        public void Cancel(Window window)
        {
            // The false result lets the caller skip reloading its list.
            window.DialogResult = false;
            window.Close();
        }
    }
}
