/*
 * Builds HTML markup strings for form fields and tab headers from metadata rows. ADDControls reads
 * its settings from the row's wmfd_ columns and picks the kind of control from the lowercased
 * wmfd_type code ("txt", "num", "ddl", "dtp" or "chk"). Some kinds run the row's wmfd_script
 * through QueryExecuteObject.dataTable, either to prefill a value or to list dropdown options.
 * ADDTABControl emits one list item with a tab link per row. Both methods log any exception
 * through WebLog.writeLog and rethrow a new Exception that carries only the original message.
 */
using System;
using System.Data;
using System.Text;
using Calleria;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Calleria.Sales
{
    public static class BindASPControls
    {
        /// <summary>
        /// Returns the markup for one field, or the empty string when wmfd_type matches none of the
        /// five codes. The bool columns go through bool.Parse, so a value other than "True" or
        /// "False" (in any letter case), including an empty one, throws and ends in the catch
        /// below.
        /// </summary>
        public static string ADDControls(DataRow dr)
        {
            string HTMLControl = "";
            try
            {
                // Holds the attribute word that is dropped into the tag as is; the ddl branch
                // swaps it for "disabled", because HTML select elements have no readonly
                // attribute.
                string readonly_ = bool.Parse(dr["wmfd_readonly"].ToString()) == true ? "readonly" : "";
                string wmfd_type = dr["wmfd_type"].ToString().ToLower();
                string wmfd_lov_name = dr["wmfd_lov_name"].ToString();
                string wmfd_script = dr["wmfd_script"].ToString();
                string wmfd_format = dr["wmfd_format"].ToString();
                bool wmfd_mandatory = Boolean.Parse(dr["wmfd_mandatory"].ToString());
                string wmfd_utytable_column_name = dr["wmfd_utytable_column_name"].ToString();
                // "txtmand" is appended to the class list so that mandatory fields can be picked
                // out by class.
                string mandatory = wmfd_mandatory == true ? "txtmand" : "";
                string wmfd_lov_checkbox = dr["wmfd_lov_checkbox"].ToString().ToLower();
                string wmfd_get_value_wmfd_id = dr["wmfd_get_value_wmfd_id"].ToString();
                string wmfd_caption = dr["wmfd_caption"].ToString();
                string wmfd_id = dr["wmfd_id"].ToString();
                string wmfd_length = dr["wmfd_length"].ToString();
                string wmfd_lov_display_value_member = dr["wmfd_lov_display_value_member"].ToString();
                string wmfd_lov_filter = dr["wmfd_lov_filter"].ToString();

                // The type was lowercased above, so "TXT" and "txt" both land here.
                if (wmfd_type.Equals("txt"))
                {

                    // Text fields take one of four shapes, chosen by whether an LOV name is set
                    // and whether wmfd_get_value_wmfd_id is exactly the string "0". For example,
                    // LOV "X" with id "0" gives an LOV input with filter attributes, and LOV "X"
                    // with id "12" gives a sub-LOV input carrying data-sublov='12'. An empty id
                    // counts as non-"0".
                    if (wmfd_lov_name != "" && wmfd_get_value_wmfd_id == "0")
                    {
                        HTMLControl = "<input type='text' class='form-control  border-0 p-0 textboxheight txtfocus border0 lov " + mandatory + "' id='" + wmfd_id + "' data-lov='" + wmfd_lov_name + "' data-columnname='" + wmfd_utytable_column_name + "' data-multi='" + wmfd_lov_checkbox + "' data-lovfilter='" + wmfd_lov_display_value_member + "' data-lovqueryreplace='" + clsLOVCommon.ProtectQueryReplace(wmfd_lov_filter) + "' maxlength='" + wmfd_length + "' autocomplete='off' />";
                    }
                    else if (wmfd_lov_name != "" && wmfd_get_value_wmfd_id != "0")
                    {
                        // This sub-LOV shape leaves out data-lovfilter and data-lovqueryreplace,
                        // and like the other LOV shapes it never emits the readonly attribute.
                        HTMLControl = "<input type='text' class='form-control  border-0 p-0 textboxheight txtfocus border0 lov " + mandatory + "' id='" + wmfd_id + "' data-lov='" + wmfd_lov_name + "' data-columnname='" + wmfd_utytable_column_name + "' data-multi='" + wmfd_lov_checkbox + "' data-sublov='" + wmfd_get_value_wmfd_id + "' maxlength='" + wmfd_length + "' autocomplete='off'/>";
                    }
                    else if (wmfd_lov_name == "" && wmfd_get_value_wmfd_id != "0")
                    {
                        //this is for text box with funtional query like getfixedasset
                        HTMLControl = "<input type='text' class='form-control  border-0 p-0 textboxheight txtfocus border0 " + mandatory + "' id='" + wmfd_id + "' data-columnname='" + wmfd_utytable_column_name + "' data-sublov='" + wmfd_get_value_wmfd_id + "' maxlength='" + wmfd_length + "' autocomplete='off'/>";
                    }
                    else
                    {
                        // Only the first cell of the first result row is used, and a script that
                        // returns no rows leaves the value attribute out entirely.
                        string script_value = "";
                        if (wmfd_script != "")
                        {
                            DataTable dts = QueryExecuteObject.dataTable(wmfd_script);
                            script_value = dts.Rows.Count > 0 ? dts.Rows[0][0].ToString() : "";
                        }
                        if (script_value != "")
                        {
                            // The prefilled value is HTML-encoded before it goes inside the quoted
                            // value attribute.
                            HTMLControl = "<input type='text' class='form-control  border-0 p-0 textboxheight txtfocus border0 " + mandatory + "' data-columnname='" + wmfd_utytable_column_name + "' " + readonly_ + " value='" + System.Net.WebUtility.HtmlEncode(script_value) + "' id='" + wmfd_id + "' maxlength='" + wmfd_length + "' autocomplete='off'/>";
                        }
                        else
                        {
                            HTMLControl = "<input type='text' class='form-control  border-0 p-0 textboxheight txtfocus border0 " + mandatory + "' data-columnname='" + wmfd_utytable_column_name + "' " + readonly_ + " id='" + wmfd_id + "' maxlength='" + wmfd_length + "' autocomplete='off'/>";
                        }
                    }

                }
                else if (wmfd_type.Equals("num"))
                {
                    // Number fields check for a script value first. When the script returns a
                    // value, the sub-LOV shape below is skipped even if wmfd_get_value_wmfd_id is
                    // not "0".
                    string script_value = "";
                    if (wmfd_script != "")
                    {
                        DataTable dts = QueryExecuteObject.dataTable(wmfd_script);
                        script_value = dts.Rows.Count > 0 ? dts.Rows[0][0].ToString() : "";
                    }

                    if (script_value != "")
                    {
                        // data-format passes wmfd_format through to the page unchanged.
                        HTMLControl = "<input type='text' class='form-control border-0 p-0 textboxheight txtfocus border0 " + mandatory + "' value='" + System.Net.WebUtility.HtmlEncode(script_value) + "' data-format='" + wmfd_format + "' data-columnname='" + wmfd_utytable_column_name + "' " + readonly_ + " id='" + wmfd_id + "' maxlength='" + wmfd_length + "' autocomplete='off'/>";
                    }
                    else if (wmfd_lov_name == "" && wmfd_get_value_wmfd_id != "0")
                    {
                        //this is for text box with funtional query like getfixedasset
                        HTMLControl = "<input type='text' class='form-control  border-0 p-0 textboxheight txtfocus border0 " + mandatory + "' id='" + wmfd_id + "' data-columnname='" + wmfd_utytable_column_name + "'  data-sublov='" + wmfd_get_value_wmfd_id + "' maxlength='" + wmfd_length + "' autocomplete='off'/>";
                    }
                    else
                    {
                        // Here, too, an empty script result leaves the value attribute out.
                        HTMLControl = "<input type='text' class='form-control border-0 p-0 textboxheight txtfocus border0 " + mandatory + "' data-format='" + wmfd_format + "' data-columnname='" + wmfd_utytable_column_name + "' " + readonly_ + " id='" + wmfd_id + "' maxlength='" + wmfd_length + "' autocomplete='off'/>";
                    }
                }
                else if (wmfd_type.Equals("ddl"))
                {
                    // A non-empty readonly_ becomes "disabled", so a read-only dropdown is
                    // rendered as a disabled select.
                    if (readonly_ != "")
                    {
                        readonly_ = "disabled";
                    }
                    HTMLControl = "<select class='form-control border-0 p-0 textboxheight txtfocus border0 " + mandatory + "' data-columnname='" + wmfd_utytable_column_name + "' " + readonly_ + " id='" + wmfd_id + "'>";
                    // A dropdown needs a script. A missing script or an empty result throws with
                    // the caption in the message, which the catch logs and rethrows.
                    if (wmfd_script != "")
                    {
                        DataTable dt = QueryExecuteObject.dataTable(wmfd_script);
                        if (dt.Rows.Count > 0)
                        {
                            // The script must return at least two columns: the first gives each
                            // option's value and the second its visible text. A result with one
                            // column fails at Columns[1].
                            string column1 = dt.Columns[0].ColumnName;
                            string column2 = dt.Columns[1].ColumnName;
                            foreach (DataRow dannamedr in dt.Rows)
                            {
                                // The option value is written without quotes around it, so a value
                                // containing a space or '>' is cut short in the markup.
                                HTMLControl += "<option value=" + dannamedr[column1].ToString() + ">" + dannamedr[column2].ToString() + "</option>";
                            }
                        }
                        else
                        {
                            throw new Exception(wmfd_caption + " - Datasource Is Empty....!");
                        }
                    }
                    else
                    {
                        throw new Exception(wmfd_caption + " - Datasource Is Empty....!");
                    }
                    HTMLControl += "</select>";
                }
                else if (wmfd_type.Equals("dtp"))
                {
                    // Date fields convert the first cell with Convert.ToDateTime and format it as
                    // yyyy-MM-dd, the form that an HTML date input takes as its value.
                    string script_value = string.Empty;
                    if (wmfd_script != "")
                    {
                        DataTable dts = QueryExecuteObject.dataTable(wmfd_script);
                        script_value = dts.Rows.Count > 0 ? Convert.ToDateTime(dts.Rows[0][0]).ToString("yyyy-MM-dd") : "";
                    }
                    if (script_value != "")
                    {
                        HTMLControl = "<input type='date' class='form-control border-0 p-0 textboxheight txtfocus border0 " + mandatory + "' data-columnname='" + wmfd_utytable_column_name + "'  " + readonly_ + " value='" + script_value + "' id='" + wmfd_id + "'/>";
                    }
                    else
                    {
                        HTMLControl = "<input type='date' class='form-control border-0 p-0 textboxheight txtfocus border0 " + mandatory + "' data-columnname='" + wmfd_utytable_column_name + "'  " + readonly_ + " id='" + wmfd_id + "'/>";
                    }
                }
                else if (wmfd_type.Equals("chk"))
                {

                    // The box is checked only when the first cell's text is exactly "1"; "True" or
                    // "0" leave it unchecked.
                    string script_value = string.Empty;
                    if (wmfd_script != "")
                    {
                        DataTable dts = QueryExecuteObject.dataTable(wmfd_script);
                        string value = dts.Rows.Count > 0 ? dts.Rows[0][0].ToString() : "";
                        script_value = value == "1" ? "checked" : "";
                    }
                    // The readonly_ word and the "checked" word are placed side by side as bare
                    // attributes; when either is empty, only extra spaces remain.
                    HTMLControl = "<input type='checkbox' class='checkboxsettings txtfocus " + mandatory + "' style='margin-left:5px;' data-columnname='" + wmfd_utytable_column_name + "' " + readonly_ + " " + script_value + " id='" + wmfd_id + "'>";
                }
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception with the same message, so the original
                // exception type and stack are kept only in the log.
                WebLog.writeLog(ex);
                throw new Exception(ex.Message.ToString());
                
            }
            return HTMLControl;
        }



        /// <summary>
        /// Returns one &lt;li&gt; tab header per call.
        /// </summary>
        public static string ADDTABControl(DataRow dr, int tabcount)
        {
            StringBuilder TabControl = new StringBuilder();
            try
            {
                // With tabcount 1 the tab header is hidden, so a lone tab shows no header; with
                // tabcount 3 it is visible.
                string hidestylefortab = tabcount == 1 ? "style='display:none;'" : "";

                TabControl.AppendLine("<li class='nav-item' " + hidestylefortab + ">");

                bool wmft_isdefault = bool.Parse(dr["wmft_isdefault"].ToString());
                string wmft_class_name = dr["wmft_class_name"].ToString();
                string wmft_controlid = dr["wmft_controlid"].ToString();
                string wmft_caption = dr["wmft_caption"].ToString();
                // Only the default tab gets the "active" class in front of its custom class name.
                string classname_ = wmft_isdefault == true ? "nav-link active " + wmft_class_name + "" : "nav-link " + wmft_class_name + "";

                // aria-selected is written as 'true' on every tab, whether or not it is the
                // default.
                TabControl.AppendLine("<a class='" + classname_ + "' id='" + wmft_controlid + "' aria-selected='true'>");
                TabControl.AppendLine(wmft_caption);
                TabControl.AppendLine("</a>");
                TabControl.AppendLine("</li>");

            }
            catch (Exception ex)
            {
                WebLog.writeLog(ex);
                throw new Exception(ex.Message.ToString());

            }
            return TabControl.ToString();
        }
    }
}
