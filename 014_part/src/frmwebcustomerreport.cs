#pragma warning disable 1591

    /// <summary>
    ///frmwebcustomerreport 的類別。
    ///</summary>
    /// <remarks>
    /// 自動產生的欄位。
    /// 若要進行修改，請將欄位宣告從 Designer 檔案移到程式碼檔案後置。
    ///</remarks>
    public partial class frmwebcustomerreport {
        
        /// <summary>
        ///ddlstatus 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.WebControls.DropDownList ddlstatus;
        
        /// <summary>
        ///ddluserstype 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.WebControls.DropDownList ddluserstype;
        
        /// <summary>
        ///txtsearch 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.WebControls.TextBox txtsearch;
        
        /// <summary>
        ///lblcount 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Label lblcount;
        
        /// <summary>
        ///gvcustomerreport 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.WebControls.GridView gvcustomerreport;
        
        /// <summary>
        ///btnclose 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Button btnclose;
        
        /// <summary>
        ///up 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.UpdatePanel up;
    }
