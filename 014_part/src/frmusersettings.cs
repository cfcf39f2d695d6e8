#pragma warning disable 1591

    /// <summary>
    ///frmusersettings 的類別。
    ///</summary>
    /// <remarks>
    /// 自動產生的欄位。
    /// 若要進行修改，請將欄位宣告從 Designer 檔案移到程式碼檔案後置。
    ///</remarks>
    public partial class frmusersettings {
        
        /// <summary>
        ///scr 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.ScriptManager scr;
        
        /// <summary>
        ///txtsearch 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.WebControls.TextBox txtsearch;
        
        /// <summary>
        ///ph 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.WebControls.PlaceHolder ph;
        
        /// <summary>
        ///btnsave 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Button btnsave;
        
        /// <summary>
        ///up 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.UpdatePanel up;
        
        /// <summary>
        ///btnalert 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Button btnalert;
        
        /// <summary>
        ///mpalert 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::AjaxControlToolkit.ModalPopupExtender mpalert;
        
        /// <summary>
        ///lblalertcontent 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Label lblalertcontent;
        
        /// <summary>
        ///pnlalert 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.WebControls.Panel pnlalert;
        
        /// <summary>
        ///upalert 控制項。
        ///</summary>
        /// <remarks>
        ///自動產生欄位。
        ///若要進行修改，請將欄位宣告從設計師檔案移至程式碼後置檔。
        ///</remarks>
        protected global::System.Web.UI.UpdatePanel upalert;
    }
