/*
 * Reads, checks, fills and writes detail lines kept in AREDTLM for program UID02206B. Initialize
 * hands the caller's transaction, live block and logon ID to the permission, default, setting and
 * conversion helpers, so it must run before any other method. Default and Verify prepare or check
 * one entry against the currency (CCYRTBM) and account (ACCDTBM) master rows, under
 * data-permission filters. Search builds a result grid, Retrieves steps through lines by ARE_DT,
 * and AddNew, Update and Delete write lines after rights and header-status checks on AREHDTM.
 * Default, and Retrieves, AddNew, Update and Delete when they succeed, recompute debit and credit
 * totals over all lines sharing the entry's ARE_NO, while the scratch criteria, condition and
 * result fields are overwritten by each lookup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;

using Ixlelin.Entity;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
    /* -------------------------------------

        DECLARATION PART

        [User Program Code : UID02206B] Receipt Voucher Entry

    ------------------------------------- */
          
    public class UID02206BM : BLogic
    {
        /// <summary>
        /// Tag passed to every ZZTrace.Debug call in this class, so its trace lines can be told
        /// apart from other programs' output.
        /// </summary>
        const string ZFILE_NAME = "UID02206BM";

        const string IXLELIN_EDITION = "MIN";

        //-- Temporary --//
        private CriteriaRetrieve objRetrieveEntity; 
        /// <summary>
        /// Scratch result list for the single-row master lookups. It, objRetrieveEntity and
        /// objCondition are reassigned by each lookup, so their contents only hold until the next
        /// lookup in the same or a later call.
        /// </summary>
        private List<EntityObject> objEntityContainer;

        /// <summary>
        /// Also carries the filter for the main AREDTLM queries in Retrieves, Update and Delete and
        /// the AREHDTM status query in Verify and Delete. It is replaced, not cleared, whenever a
        /// new criteria is started.
        /// </summary>
        private Condition objCondition;
    	//-------------//

        private ZZDefault objDefault = new ZZDefault();
        /// <summary>
        /// Holds one TABLE_NAME at a time. Initialize sets AREDTLM, currency and account lookups
        /// switch it to CCYRTBM or ACCDTBM and leave it there, so a later AccessCondition or
        /// DeleteCondition call that does not reset it filters with whichever table was set last.
        /// </summary>
        private ZZDataPermission _DataPermission = new ZZDataPermission();
        /// <summary>
        /// Screen-level rights: Search and Retrieves ask it for ACCESS, and AddNew, Update and
        /// Delete ask for ADDNEW, UPDATE and DELETE on UID02206B before touching data.
        /// </summary>
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Read only in Retrieves, for ZZOrderByAsc, which sets the ARE_DT sort direction for every
        /// navigation case.
        /// </summary>
        private ZZSetting _Setting = new ZZSetting();
        /// <summary>
        /// Turns the audit timestamps ZADD_DATE and ZCHG_DATE into the display strings UZADD_DATE
        /// and UZCHG_DATE returned to the caller.
        /// </summary>
        private XConvert _Convert = new XConvert();
        
        /// <summary>
        /// Only stamps the program code on objDefault, which the getDefault calls in Default run
        /// under; the helpers have no transaction until Initialize runs.
        /// </summary>
        public UID02206BM()
        {
            objDefault.UID_CODE = "UID02206B";
        }

        /* -------------------------------------

        	Display Area

       ------------------------------------- */

        public void Initialize()
        {
            // Each helper gets the live block and transaction it reads through, so Default, Verify
            // and the business methods rely on this having run first on the same instance.
            objDefault.ZZLiveBlock = this.ZZLiveBlock;
            objDefault.Trans = this.Trans;
            
            /* -- Default Login ID -- */
            objDefault.ZZLOGON_ID = this.ZZLOGON_ID;
           
            _Convert.ZZLiveBlock = this.ZZLiveBlock;
            _Convert.Trans = this.Trans;

            _DataPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DataPermission.Trans = this.Trans;
            // Starting table for permission filters; DataAccessRight then loads the rights for
            // AREDTLM that AddNew later stamps onto new rows.
            _DataPermission.TABLE_NAME = "AREDTLM";
            
            /* -- Default Login ID -- */
            _DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
            
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DocsPermission.Trans = this.Trans;

            // The setting helper gets the logon ID and transaction but no live block, unlike the
            // other helpers.
            _Setting.ZZLOGON_ID = this.ZZLOGON_ID;
            _Setting.Trans = this.Trans;
        }

        public UID02206BE Verify(UID02206BE _Entity)
        {
           
            // Uppercased first so that a lower-case d or c still passes the membership check
            // below.
            _Entity.SIGN_CODE = _Entity.SIGN_CODE.ToUpper();

            // A zero or negative amount, such as 0 or -5, throws at once instead of being
            // collected, so the caller sees none of the other checks for that entry.
            if(_Entity.ARE_CCY_AMT <= 0 )
            {
                throw new LogisticException("ARE_CCY_AMT", "DataMiss", "Validate");
            }
            // Trimmed in place; Update calls Verify before it looks up the row, so its lookup
            // matches on the trimmed date.
            _Entity.ARE_DT = _Entity.ARE_DT.Trim();
            
            // From here on, checks add to Exceptions instead of throwing, so one call can report
            // several missing fields together; callers test Exceptions.Count afterwards.
            if (Util.IsNullOrEmpty(_Entity.CCY_CODE))
            {
                _Entity.Exceptions.Add(new LogisticException("CCY_CODE", "DataMiss", ""));
            }

            
            if (Util.IsNullOrEmpty(_Entity.XCHG_RATE))
            {
                _Entity.Exceptions.Add(new LogisticException("XCHG_RATE", "DataMiss", ""));
            }

            
            if (Util.IsNullOrEmpty(_Entity.ACC_CODE))
            {
                _Entity.Exceptions.Add(new LogisticException("ACC_CODE", "DataMiss", ""));
            }

            
            // SIGN_CODE must be one of the codes listed in this literal; an empty one is reported
            // as DataMiss below.
            String strType = "{D,C}";
            // The literal is stripped of its braces and split on commas, giving D and C. A
            // non-empty code outside that set, such as X, is reported as InvalidData carrying the
            // offending code.
            if (!Util.IsNullOrEmpty(_Entity.SIGN_CODE) && Array.IndexOf(strType.Trim('{', '}').Split(','), _Entity.SIGN_CODE) < 0)
            {
                _Entity.Exceptions.Add(new LogisticException("SIGN_CODE", "InvalidData", _Entity.SIGN_CODE));
            }
            
            if (Util.IsNullOrEmpty(_Entity.SIGN_CODE))
            {
                _Entity.Exceptions.Add(new LogisticException("SIGN_CODE", "DataMiss", ""));
            }

            
            if (Util.IsNullOrEmpty(_Entity.ARE_CCY_AMT))
            {
                _Entity.Exceptions.Add(new LogisticException("ARE_CCY_AMT", "DataMiss", ""));
            }

            // Currency check: at most one CCYRTBM row with this code, narrowed by the CCYRTBM
            // permission rules. No row or an unverified row gives DataNotFd with the entered code,
            // and a verified row replaces the entered code with the stored one.
            if (!Util.IsNullOrEmpty(_Entity.CCY_CODE))
            {
                this.objRetrieveEntity = new CriteriaRetrieve(typeof(CCYRTBMEntity));
                this.objRetrieveEntity.Top = 1;
                this.objCondition = this.objRetrieveEntity.NewCondition();
                this.objCondition.Equals("CCY_CODE", _Entity.CCY_CODE); 
                _DataPermission.TABLE_NAME = "CCYRTBM";
                _DataPermission.AccessCondition(this.objCondition);
                this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);

                if (this.objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("CCY_CODE", "DataNotFd", _Entity.CCY_CODE));

                }else{
                    var objEntity = (CCYRTBMEntity)this.objEntityContainer[0];
                    
                    // A row that comes back unverified is treated the same as no row at all.
                    if(objEntity.Verified)
                    {
                        _Entity.CCY_CODE = objEntity.CCY_CODE;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("CCY_CODE", "DataNotFd", _Entity.CCY_CODE));
                    }
                }
              
            }
            

            // Same pattern against ACCDTBM. Unlike Default, Verify copies only the account code
            // back, not the account name or sign.
            if (!Util.IsNullOrEmpty(_Entity.ACC_CODE))
            {
                this.objRetrieveEntity = new CriteriaRetrieve(typeof(ACCDTBMEntity));
                this.objRetrieveEntity.Top = 1;
                this.objCondition = this.objRetrieveEntity.NewCondition();
                this.objCondition.Equals("ACC_CODE", _Entity.ACC_CODE); 
                _DataPermission.TABLE_NAME = "ACCDTBM";
                _DataPermission.AccessCondition(this.objCondition);
                this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);

                if (this.objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("ACC_CODE", "DataNotFd", _Entity.ACC_CODE));

                }else{
                    var objEntity = (ACCDTBMEntity)this.objEntityContainer[0];
                    
                    if(objEntity.Verified)
                    {
                        _Entity.ACC_CODE = objEntity.ACC_CODE;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("ACC_CODE", "DataNotFd", _Entity.ACC_CODE));
                    }
                }
              
            }
            

            // Header check: the AREHDTM row with this ARE_NO, if one exists, must allow the action
            // held in ATVT_CODE under the ODTP_CODE_DT rule; with no header row, nothing is
            // checked.
            CriteriaRetrieve objStatusCR = new CriteriaRetrieve(typeof(AREHDTMEntity));
            
            objCondition = objStatusCR.NewCondition();
            objCondition.Equals("ARE_NO", _Entity.ARE_NO);

            EntityObject objStatus = this.Trans.RetrieveEntity(objStatusCR);

            if (objStatus != null)
            {
                AREHDTMEntity objHeader = (AREHDTMEntity)objStatus;

                ZZStatusCheck objStatusCheck = new ZZStatusCheck();
                objStatusCheck.Trans = this.Trans;

                // A refused status throws, with the check's Caption as the message key and the
                // header status as the value. AddNew and Update set ATVT_CODE before calling
                // Verify, so the rule is checked for ADDNEW or UPDATE.
                if (objStatusCheck.Validate("ODTP_CODE_DT", objHeader.ODTP_STATUS, _Entity.ATVT_CODE) == false)
                {
                    throw new LogisticException("ODTP_STATUS", objStatusCheck.Caption, objHeader.ODTP_STATUS);
                }
            }
            
            // The entity that came in is modified in place and returned.
            return _Entity;
        }

        /// <summary>
        /// Checks each entry in order through the single-entry Verify. A throw from any entry ends
        /// the loop, and entries already checked keep their in-place changes.
        /// </summary>
        public List<UID02206BE> Verify(List<UID02206BE> _Entitys)
        {
            var list = new List<UID02206BE>();

            foreach (var item in _Entitys)
            {
                list.Add(Verify(item));
            }
            return list;
        }

        /// <summary>
        /// Each field goes through objDefault.getDefault with its name and current value. Dependent
        /// fields are then taken from master rows, and the totals are computed last.
        /// </summary>
        public UID02206BE Default(UID02206BE _Entity)
        {
            _Entity.ARE_DT = objDefault.getDefault("ARE_DT", _Entity.ARE_DT);
            _Entity.SERIAL_NO = objDefault.getDefault("SERIAL_NO", _Entity.SERIAL_NO);
            _Entity.CCY_CODE = objDefault.getDefault("CCY_CODE", _Entity.CCY_CODE);
            _Entity.XCHG_RATE = objDefault.getDefault("XCHG_RATE", _Entity.XCHG_RATE);
            _Entity.ACC_CODE = objDefault.getDefault("ACC_CODE", _Entity.ACC_CODE);
            _Entity.ACC_NAME01 = objDefault.getDefault("ACC_NAME01", _Entity.ACC_NAME01);
            _Entity.SIGN_CODE = objDefault.getDefault("SIGN_CODE", _Entity.SIGN_CODE);
            _Entity.ARE_CCY_AMT = objDefault.getDefault("ARE_CCY_AMT", _Entity.ARE_CCY_AMT);
            _Entity.ARE_DET_AMT = objDefault.getDefault("ARE_DET_AMT", _Entity.ARE_DET_AMT);
            _Entity.ARE_RMKS = objDefault.getDefault("ARE_RMKS", _Entity.ARE_RMKS);
            
            // These three get defaults here, but the totals computed at the end of this method
            // overwrite them.
            _Entity.ARE_DR_AMT = objDefault.getDefault("ARE_DR_AMT", _Entity.ARE_DR_AMT);
            _Entity.ARE_CR_AMT = objDefault.getDefault("ARE_CR_AMT", _Entity.ARE_CR_AMT);
            _Entity.DIFF_DET_AMT = objDefault.getDefault("DIFF_DET_AMT", _Entity.DIFF_DET_AMT);



            ZZTrace.Debug(ZFILE_NAME, "_Entity.CCY_CODE=" + _Entity.CCY_CODE);
            // When the code is found and verified, the currency row supplies both the code and
            // XCHG_RATE, replacing any defaulted rate. With no row or an unverified row the
            // defaulted values stay and nothing is reported.
            if (!Util.IsNullOrEmpty(_Entity.CCY_CODE))
            {
                this.objRetrieveEntity = new CriteriaRetrieve(typeof(CCYRTBMEntity));
                this.objRetrieveEntity.Top = 1;
                this.objCondition = this.objRetrieveEntity.NewCondition();
                this.objCondition.Equals("CCY_CODE", _Entity.CCY_CODE);
                _DataPermission.TABLE_NAME = "CCYRTBM";
                _DataPermission.AccessCondition(this.objCondition);
                this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);
                
                ZZTrace.Debug(ZFILE_NAME, "CCYRTBM" + this.objEntityContainer.Count);

                if (this.objEntityContainer.Count > 0)
                {
                    var objEntity = (CCYRTBMEntity)this.objEntityContainer[0];
                    if (objEntity.Verified)
                    {
                        _Entity.CCY_CODE = objEntity.CCY_CODE;
                        _Entity.XCHG_RATE = objEntity.XCHG_RATE;
                    }
                    else
                    {
                    }

                }else{
                  
                }
              
            }
            

            ZZTrace.Debug(ZFILE_NAME, "_Entity.ACC_CODE=" + _Entity.ACC_CODE);
            // The account lookup also copies ACC_NAME01 and SIGN_CODE, so a found, verified
            // account overrides a defaulted sign with its own.
            if (!Util.IsNullOrEmpty(_Entity.ACC_CODE))
            {
                this.objRetrieveEntity = new CriteriaRetrieve(typeof(ACCDTBMEntity));
                this.objRetrieveEntity.Top = 1;
                this.objCondition = this.objRetrieveEntity.NewCondition();
                this.objCondition.Equals("ACC_CODE", _Entity.ACC_CODE);
                _DataPermission.TABLE_NAME = "ACCDTBM";
                _DataPermission.AccessCondition(this.objCondition);
                this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);
                
                ZZTrace.Debug(ZFILE_NAME, "ACCDTBM" + this.objEntityContainer.Count);

                if (this.objEntityContainer.Count > 0)
                {
                    var objEntity = (ACCDTBMEntity)this.objEntityContainer[0];
                    if (objEntity.Verified)
                    {
                        _Entity.ACC_CODE = objEntity.ACC_CODE;
                        _Entity.ACC_NAME01 = objEntity.ACC_NAME01;
                        _Entity.SIGN_CODE = objEntity.SIGN_CODE;
                    }
                    else
                    {
                    }

                }else{
                  
                }
              
            }
            

            // The totals cover every AREDTLM line with this ARE_NO, not just the entry being
            // handled.
            decimal lDrAmt = 0;
            decimal lCrAmt = 0;

            QueryRows objCal = new QueryRows(this.Trans);
            // ARE_NO is embedded as a literal with single quotes doubled, so A'B is sent as A''B;
            // a null ARE_NO is sent as an empty literal.
            objCal.CommandText = "SELECT * FROM AREDTLM WHERE ARE_NO='"+(_Entity.ARE_NO ?? "").Replace("'", "''")+"'";
            objCal.Open();

            while(objCal.EOF == false)
            {
                // Only an exact D counts as debit; C and any other value, including empty, count
                // as credit. Absolute values are summed, so lines D 100, C -40 and C 25 give debit
                // 100 and credit 65.
                if(objCal.getValue("SIGN_CODE") == "D")
                {
                    lDrAmt += Math.Abs(objCal.getDecimal("ARE_DET_AMT"));
                }else
                {
                    lCrAmt += Math.Abs(objCal.getDecimal("ARE_DET_AMT"));
                }

                objCal.MoveNext();

            }

            objCal.Close();

            // DIFF_DET_AMT is debit minus credit: 100 − 65 = 35 for the lines above. Zero means
            // the two totals are equal.
            _Entity.ARE_DR_AMT = lDrAmt;
            _Entity.ARE_CR_AMT = lCrAmt;
            _Entity.DIFF_DET_AMT = _Entity.ARE_DR_AMT - _Entity.ARE_CR_AMT;


            return _Entity;
        }

        /// <summary>
        /// Applies Default to each entry in order and returns the same instances in a new list.
        /// </summary>
        public List<UID02206BE> Default(List<UID02206BE> _Entitys)
        {
            var list = new List<UID02206BE>();

            foreach (var item in _Entitys)
            {
                list.Add(Default(item));
            }
            return list;
        }

        /* -------------------------------------

        	Business Area

         ------------------------------------- */

        public UID02206BE Search(XEventArgs objEventArgs, UID02206BE _Entity)
        {
            /* -- Security -- */
            if (_DocsPermission.AccessRight("UID02206B", this.ZZLOGON_ID, "ACCESS") == false)
            {
                // Without the ACCESS right the entity comes back with NotAccessRight and no grid.
                _Entity.Exceptions.Add(new LogisticException("UID02206B", "NotAccessRight",""));
                return _Entity;
            }


            // ZZSQLStatement processes the query registered as QID02206B for this program. Its
            // ZZQLite result carries both the SQL text and the column mappings used to read each
            // row.
            ZZSQLStatement objMake = new ZZSQLStatement(); 
			
			objMake.Trans = this.Trans;
			objMake.UID_CODE = "UID02206B";
			objMake.ZZLiveBlock = this.ZZLiveBlock;
            // Restrict is one more than the page size asked for, so Top 50 becomes 51.
            objMake.Restrict = objEventArgs.Top + 1;
            objMake.Process("QID02206B");

			// The three AddXWhereClause calls each pair a T key with the matching V key from the
			// event data (T1 with V1, and so on), and Make then renders the final SQL.
			ZZQLite objQLite = objMake.oZZQLite;

            /* -- Local Column -- */
            objQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            objQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            objQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
            /* -- Local Column -- */


			objQLite.Make();

            QueryRows objSearch = new QueryRows(this.Trans);

            objSearch.CommandText = objQLite.SQLStatement;
            // The reader reads as many rows as Restrict, the look-ahead row included.
            objSearch.Top = objMake.Restrict;
            objSearch.Open();

            // Grid columns are declared from the mappings between XDeclareStart and XDeclareFinal;
            // rows are added only after that.
            Wxf oWxf = new Wxf();

            oWxf.XDeclareStart();

            foreach (AttributeMapping objItem in objQLite.AttributeMappings)
            {
                oWxf.XDeclare(objItem);
            }
            oWxf.XDeclareFinal();

            ZZCOLUMN objColumn = new ZZCOLUMN();
            objColumn.Trans = this.Trans;
            
            // Values are read by position i, so the nth mapping must line up with the nth column
            // of the generated SELECT.
            while (objSearch.EOF == false)
            {
                
                string sPkData = "";

                oWxf.AddNew();

                Int32 i = 0;
                foreach (AttributeMapping objItem in objQLite.AttributeMappings)
                {
                    var objValue = objSearch[i];

                    oWxf[objItem.Name] = objValue;

                    // Loads the metadata for this mapping's table and column; PK_COLUMN_BIT then
                    // says whether the value joins the row key.
                    objColumn.getDefault(objItem.TableName , objItem.ColumnName);
                    if (objColumn.PK_COLUMN_BIT == true)
                    {
                        if (sPkData != "")
                        {
                            sPkData += "|";
                        }

                        // Each key column adds the Base64 of COLUMN=value, joined with a bar. Key
                        // columns ARE_NO and ARE_DT give encode(ARE_NO=…)|encode(ARE_DT=…), stored
                        // as the row's PK_DATA.
                        sPkData += ZZGeneral.Base64Encoder(objItem.ColumnName + "=" + objValue);
                    }
                    i++;
                }
                
                oWxf.PK_DATA = sPkData;

                // Commits the row built since AddNew into the grid before the reader moves on.
                oWxf.Update();
                
                objSearch.MoveNext();            
            }

            objSearch.Close();

            // The grid travels back on the entity; Search fills none of the entity's own data
            // fields.
            _Entity.Wxf = oWxf;

            return _Entity;
        }

        public UID02206BE Retrieves(XEventArgs objEventArgs, UID02206BE _Entity)
        {
            /* -- Security -- */
            if (_DocsPermission.AccessRight("UID02206B", this.ZZLOGON_ID, "ACCESS") == false)
            {
                // Retrieves needs the same ACCESS right as Search.
                _Entity.Exceptions.Add(new LogisticException("UID02206B", "NotAccessRight", ""));
                return _Entity;
            }


            CriteriaRetrieve objRetrieve = new CriteriaRetrieve(typeof(AREDTLMEntity));
            // Top limits how many AREDTLM rows come back, but only the first row is used below.
            objRetrieve.Top = objEventArgs.Top;
            this.objCondition = objRetrieve.NewCondition();

            // YES is passed as the fallback. The resulting flag decides which way ARE_DT runs in
            // every case of the switch.
            bool brOrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");
            switch (objEventArgs.UDEF_CODE)
            {
               // FIRST and LAST differ only in sort direction. With ZZOrderByAsc on, FIRST takes
               // the earliest ARE_DT and LAST the latest, because only row 0 is read.
               case "FIRST":
                    objRetrieve.OrderBy("ARE_DT", brOrderByAsc);
                    break;
                case "LAST":
                    objRetrieve.OrderBy("ARE_DT", !brOrderByAsc);
                    break;

                case "NEXT":
                    // NEXT uses P_DATA as the boundary when it is set, and the current ARE_DT
                    // otherwise. In ascending mode with boundary B, row 0 is the smallest ARE_DT
                    // above B.
                    if (_Entity.P_DATA == "")
                    {
                        if (brOrderByAsc == true)
                        {
                            this.objCondition.GreaterThan("ARE_DT", _Entity.ARE_DT);
                        }
                        else
                        {
                            this.objCondition.LessThan("ARE_DT", _Entity.ARE_DT);
                        }
                    }
                    else
                    {
                        if (brOrderByAsc == true)
                        {
                            this.objCondition.GreaterThan("ARE_DT", _Entity.P_DATA);
                        }
                        else
                        {
                            this.objCondition.LessThan("ARE_DT", _Entity.P_DATA);
                        }
             
                    }
                    objRetrieve.OrderBy("ARE_DT", brOrderByAsc);
                    break;

                case "PREV":
                    // PREV filters to the other side of the current ARE_DT and reverses the order,
                    // so row 0 is the nearest earlier entry rather than the first overall.
                    if (brOrderByAsc == true)
                    {
                        this.objCondition.LessThan("ARE_DT", _Entity.ARE_DT);
                    }
                    else
                    {
                        this.objCondition.GreaterThan("ARE_DT", _Entity.ARE_DT);
                    }
                    objRetrieve.OrderBy("ARE_DT", !brOrderByAsc);
                    break;

                 // CANCEL adds no filter of its own; only the permission filter and ARE_NO below
                 // narrow it.
                 case "CANCEL":
                    objRetrieve.OrderBy("ARE_DT", brOrderByAsc);
                    break;

                case "LOOKUP":

                    ZZTrace.Debug(ZFILE_NAME,"...LOOKUP_COLUMN_NAME...["+objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME,"...LOOKUP_DATA...["+objEventArgs.Data["LOOKUP_DATA"]);

                    // Columns arrive separated by semicolons. A semicolon is appended before
                    // splitting, so A;B yields A, B and an empty last entry, and each entry is
                    // passed to Expression with the same LOOKUP_DATA.
                    string sText = objEventArgs.Data["LOOKUP_COLUMN_NAME"]; 
                    string sData = objEventArgs.Data["LOOKUP_DATA"];
                    sText += ";";
                    
                    string[] arrText=sText.Split(';');

                    Int32 iLoop;
                    for(iLoop = 0 ; iLoop < arrText.Length ; iLoop++ )
                    {

                        string sColumn = arrText[iLoop];

                        // With more than one Data entry, each column gets its own nested condition
                        // from NewCondition; otherwise the expressions go straight onto the main
                        // condition.
                        if(objEventArgs.Data.Count > 1 )
                        {
                            var objCOND = objCondition.NewCondition();
                            objCOND.Expression(sColumn,sData);
                        }
                        else
                        {
                            objCondition.Expression(sColumn,sData);                        
                        }
                    }

                    objRetrieve.OrderBy("ARE_DT", brOrderByAsc);

                    break;

                case "ACTIVETAB":

                    // ACTIVETAB and the default case both match an exact ARE_DT when one is given,
                    // and otherwise take the first row in sort order.
                    if (_Entity.ARE_DT != "")
                    {
                        this.objCondition.Equals("ARE_DT", _Entity.ARE_DT);
                    }

                    objRetrieve.OrderBy("ARE_DT", brOrderByAsc);
                    break;

                default:

                    if(_Entity.ARE_DT != "")
                    {
                        this.objCondition.Equals("ARE_DT", _Entity.ARE_DT);
                    }
                    
                    objRetrieve.OrderBy("ARE_DT", brOrderByAsc);

                    break;
            }

            // Permission filters go on after the case filters, using whatever TABLE_NAME
            // _DataPermission holds at this point.
            _DataPermission.AccessCondition(this.objCondition);

            // A non-empty ARE_NO keeps every navigation case within that ARE_NO's lines.
            if (Util.IsNullOrEmpty(_Entity.ARE_NO) == false)
            {
                this.objCondition.Equals("ARE_NO", _Entity.ARE_NO);
            }

            var objLines = this.Trans.RetrieveEntitys<AREDTLMEntity>(objRetrieve);

            ZZTrace.Debug(ZFILE_NAME,"...123456...["+objLines.Count);

           // Empty results map by action: NEXT gives DataEOF, PREV gives DataBOF, and FIRST or
           // LAST gives DataBlank. LOOKUP and ACTIVETAB return the entity unchanged with no error;
           // any other action returns unchanged, and CANCEL also marks it Verified.
           if (objLines.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("ARE_DT", "DataEOF", "DataEOF"));
                return _Entity;
            } 
            else if (objLines.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("ARE_DT", "DataBOF", "DataBOF"));
                return _Entity;
            }
            else if(objLines.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST" ))
            {
                _Entity.Exceptions.Add(new LogisticException("ARE_DT", "DataBlank", "DataBlank"));
                return _Entity;
            }
            else if(objLines.Count == 0 && (objEventArgs.UDEF_CODE == "LOOKUP" ))
            {

            }
            else if(objLines.Count == 0 && (objEventArgs.UDEF_CODE == "ACTIVETAB" ))
            {

            }
            else if(objLines.Count == 0)
            {
                if(objEventArgs.UDEF_CODE == "CANCEL")
                {
                    _Entity.DATA_STATUS_CODE = "Verified";
                }

            }

            else
            {
                // Only row 0 is used. The IXLELIN_DEBUG_LOG assignment below sets a flag on the
                // ZZTrace type, so debug tracing stays on after this call returns.
                var objEntity = objLines[0];

                
                /* -- Manage Debug Mode.... -- */
                ZZTrace.IXLELIN_DEBUG_LOG = true;
                /* -- Manage Debug Mode.....-- */
                
               _Entity.ARE_NO = objEntity.ARE_NO;
                // Stored fields overwrite the entity's. ACC_NAME01 is filled only by the account
                // lookup further down.
                _Entity.ARE_DT = objEntity.ARE_DT;
                _Entity.SERIAL_NO = objEntity.SERIAL_NO;
                _Entity.CCY_CODE = objEntity.CCY_CODE;
                _Entity.XCHG_RATE = objEntity.XCHG_RATE;
                _Entity.ACC_CODE = objEntity.ACC_CODE;
                _Entity.SIGN_CODE = objEntity.SIGN_CODE;
                _Entity.ARE_CCY_AMT = objEntity.ARE_CCY_AMT;
                _Entity.ARE_DET_AMT = objEntity.ARE_DET_AMT;
                _Entity.ARE_RMKS = objEntity.ARE_RMKS;
                
                   // Audit dates become display strings, and the USECURITY fields mirror the row's
                   // six security codes.
                   _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
                   _Entity.UZADD_USER = objEntity.ZADD_USER;
                   _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
                   _Entity.UZCHG_USER = objEntity.ZCHG_USER;
                   _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
                   _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
                   _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
                   _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
                   _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
                   _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;

                ZZTrace.Debug(ZFILE_NAME,"_Entity.CCY_CODE=" + _Entity.CCY_CODE);
                // The same currency refresh as in Default. A verified CCYRTBM row overrides
                // XCHG_RATE on the returned entity only; nothing is saved here.
                if (!Util.IsNullOrEmpty(_Entity.CCY_CODE))
                {
                    this.objRetrieveEntity = new CriteriaRetrieve(typeof(CCYRTBMEntity));
                    this.objRetrieveEntity.Top = 1;
                    this.objCondition = this.objRetrieveEntity.NewCondition();
                    this.objCondition.Equals("CCY_CODE", _Entity.CCY_CODE);
                    _DataPermission.TABLE_NAME = "CCYRTBM";
                    _DataPermission.AccessCondition(this.objCondition);
                    this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);
                    
                    ZZTrace.Debug(ZFILE_NAME,"CCYRTBM" + this.objEntityContainer.Count);

                    if (this.objEntityContainer.Count > 0)
                    {
                        var objChildEntity = (CCYRTBMEntity)this.objEntityContainer[0];
                        if (objChildEntity.Verified)
                        {
                            _Entity.CCY_CODE = objChildEntity.CCY_CODE;
                            _Entity.XCHG_RATE = objChildEntity.XCHG_RATE;
                        }
                        else
                        {
                        }

                    }else{
                      
                    }
                  
                }
                

                ZZTrace.Debug(ZFILE_NAME,"_Entity.ACC_CODE=" + _Entity.ACC_CODE);
                // The account refresh copies the code and name but, unlike Default, not SIGN_CODE,
                // so the line's stored sign is kept.
                if (!Util.IsNullOrEmpty(_Entity.ACC_CODE))
                {
                    this.objRetrieveEntity = new CriteriaRetrieve(typeof(ACCDTBMEntity));
                    this.objRetrieveEntity.Top = 1;
                    this.objCondition = this.objRetrieveEntity.NewCondition();
                    this.objCondition.Equals("ACC_CODE", _Entity.ACC_CODE);
                    _DataPermission.TABLE_NAME = "ACCDTBM";
                    _DataPermission.AccessCondition(this.objCondition);
                    this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);
                    
                    ZZTrace.Debug(ZFILE_NAME,"ACCDTBM" + this.objEntityContainer.Count);

                    if (this.objEntityContainer.Count > 0)
                    {
                        var objChildEntity = (ACCDTBMEntity)this.objEntityContainer[0];
                        if (objChildEntity.Verified)
                        {
                            _Entity.ACC_CODE = objChildEntity.ACC_CODE;
                            _Entity.ACC_NAME01 = objChildEntity.ACC_NAME01;
                        }
                        else
                        {
                        }

                    }else{
                      
                    }
                  
                }
                

                // Totals are built as in Default, for the ARE_NO of the row just loaded.
                decimal lDrAmt = 0;
                decimal lCrAmt = 0;

                QueryRows objCal = new QueryRows(this.Trans);
                objCal.CommandText = "SELECT * FROM AREDTLM WHERE ARE_NO='"+(_Entity.ARE_NO ?? "").Replace("'", "''")+"'";
                objCal.Open();

                while(objCal.EOF == false)
                {
                    if(objCal.getValue("SIGN_CODE") == "D")
                    {
                        lDrAmt += Math.Abs(objCal.getDecimal("ARE_DET_AMT"));
                    }else
                    {
                        lCrAmt += Math.Abs(objCal.getDecimal("ARE_DET_AMT"));
                    }

                    objCal.MoveNext();

                }

                objCal.Close();

                _Entity.ARE_DR_AMT = lDrAmt;
                _Entity.ARE_CR_AMT = lCrAmt;
                _Entity.DIFF_DET_AMT = _Entity.ARE_DR_AMT - _Entity.ARE_CR_AMT;

                // Reached only when a row was loaded; the other path that sets Verified is CANCEL
                // with an empty result.
                _Entity.DATA_STATUS_CODE = "Verified";

            }

            return _Entity;
        }

        
        public UID02206BE AddNew(UID02206BE _Entity)
        {
            /* -- Security -- */
            if (_DocsPermission.AccessRight("UID02206B", this.ZZLOGON_ID, "ADDNEW") == false)
            {
                _Entity.Exceptions.Add(new LogisticException("UID02206B", "NotAddnewRight",""));
                return _Entity;
            }

            // ATVT_CODE tells the header-status check in Verify which action is being attempted.
            _Entity.ATVT_CODE = "ADDNEW";
            
            // Verify may throw for a non-positive amount or a refused header status. Errors it
            // collects stop the insert before any key is generated.
            _Entity = this.Verify(_Entity);
            
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

            AREDTLMEntity objNew = new AREDTLMEntity();
            // The key generator is linked to ARE_NO and prefixed with UID02206B. getSerial on
            // AREDTLM yields both a sequence number (LAST_NO) and a generated key (DT_NO).
            ZZHDKeyLib objKeyGen = new ZZHDKeyLib();

            objKeyGen.Trans = this.Trans; 
            objKeyGen.LNK_COLUMN("ARE_NO"  ,_Entity.ARE_NO);
            objKeyGen.LNK_COLUMN_VALUE = _Entity.ARE_NO;
            objKeyGen.PREFIX_CODE = "UID02206B";
            objKeyGen.getSerial("AREDTLM");
            
            Int32 lSeq = objKeyGen.LAST_NO;

            // Any ARE_DT the caller entered is replaced by the generated one, which becomes the
            // new line's key.
            _Entity.ARE_DT = objKeyGen.DT_NO;
            
            objNew.ARE_DT = _Entity.ARE_DT;

            // objNew is looked up by its ARE_DT. If Verified afterwards, a line with the generated
            // key already exists and the insert stops with DataExist.
            this.Trans.RetrieveEntity(objNew);
            if (objNew.Verified)
            {
                _Entity.Exceptions.Add( new LogisticException("ARE_DT", "DataExist", _Entity.ARE_DT) );
                return _Entity;
            }
            
            
            // Creation audit fields are set on the new row; the change date and user stay as a
            // fresh entity has them and are echoed back that way below.
            objNew.ZADD_DATE = DateTime.Now;
            objNew.ZADD_USER = this.ZZLOGON_ID;
            
            /* -- Get DataPermission Information -- */
            _DataPermission.TABLE_NAME = "AREDTLM";
            // TABLE_NAME is reset to AREDTLM and the rights reloaded, because the lookups in
            // Verify switch it. The security codes and right stamped on the row come from this
            // load.
            _DataPermission.DataAccessRight();
            
            objNew.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            objNew.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            objNew.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            objNew.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            objNew.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            objNew.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
            objNew.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
            /* -- Get DataPermission Information -- */
            
           _Entity.UZADD_DATE = _Convert.ToDateTimeString(objNew.ZADD_DATE);
            _Entity.UZADD_USER = objNew.ZADD_USER;
            _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objNew.ZCHG_DATE);
            _Entity.UZCHG_USER = objNew.ZCHG_USER;
            _Entity.USECURITY_CODE1 = objNew.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = objNew.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = objNew.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = objNew.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = objNew.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = objNew.ZSECURITY_CODE6;
    
            // The local amount is the rate times the foreign amount, so 7.8 × 100 gives 780. It
            // uses XCHG_RATE as the entity holds it now; the currency refresh after saving can
            // change the returned rate without changing the saved amount.
            _Entity.ARE_DET_AMT = _Entity.XCHG_RATE * _Entity.ARE_CCY_AMT;

			objNew.ARE_NO = _Entity.ARE_NO;
            objNew.ARE_DT = _Entity.ARE_DT;
            objNew.SERIAL_NO = _Entity.SERIAL_NO;
            objNew.CCY_CODE = _Entity.CCY_CODE;
            objNew.XCHG_RATE = _Entity.XCHG_RATE;
            objNew.ACC_CODE = _Entity.ACC_CODE;
            objNew.SIGN_CODE = _Entity.SIGN_CODE;
            objNew.ARE_CCY_AMT = _Entity.ARE_CCY_AMT;
            objNew.ARE_DET_AMT = _Entity.ARE_DET_AMT;
            objNew.ARE_RMKS = _Entity.ARE_RMKS;
            // The generated sequence overrides the SERIAL_NO copied above, on both the row and the
            // entity.
            objNew.SERIAL_NO = lSeq;
        	_Entity.SERIAL_NO = lSeq;
            
            // The lookups and totals below run after this save on the same transaction.
            this.Trans.SaveChanges(objNew);

            ZZTrace.Debug(ZFILE_NAME,"_Entity.CCY_CODE=" + _Entity.CCY_CODE);
            // From here on, the lookups only refresh display values on the returned entity.
            if (!Util.IsNullOrEmpty(_Entity.CCY_CODE))
            {
                this.objRetrieveEntity = new CriteriaRetrieve(typeof(CCYRTBMEntity));
                this.objRetrieveEntity.Top = 1;
                this.objCondition = this.objRetrieveEntity.NewCondition();
                this.objCondition.Equals("CCY_CODE", _Entity.CCY_CODE);
                _DataPermission.TABLE_NAME = "CCYRTBM";
                _DataPermission.AccessCondition(this.objCondition);
                this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);
                
                ZZTrace.Debug(ZFILE_NAME,"CCYRTBM" + this.objEntityContainer.Count);

                if (this.objEntityContainer.Count > 0)
                {
                    var objChildEntity = (CCYRTBMEntity)this.objEntityContainer[0];
                    if (objChildEntity.Verified)
                    {
                        _Entity.CCY_CODE = objChildEntity.CCY_CODE;
                        _Entity.XCHG_RATE = objChildEntity.XCHG_RATE;
                    }
                    else
                    {
                    }

                }else{
                  
                }
              
            }

            ZZTrace.Debug(ZFILE_NAME,"_Entity.ACC_CODE=" + _Entity.ACC_CODE);
            if (!Util.IsNullOrEmpty(_Entity.ACC_CODE))
            {
                this.objRetrieveEntity = new CriteriaRetrieve(typeof(ACCDTBMEntity));
                this.objRetrieveEntity.Top = 1;
                this.objCondition = this.objRetrieveEntity.NewCondition();
                this.objCondition.Equals("ACC_CODE", _Entity.ACC_CODE);
                _DataPermission.TABLE_NAME = "ACCDTBM";
                _DataPermission.AccessCondition(this.objCondition);
                this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);
                
                ZZTrace.Debug(ZFILE_NAME,"ACCDTBM" + this.objEntityContainer.Count);

                if (this.objEntityContainer.Count > 0)
                {
                    var objChildEntity = (ACCDTBMEntity)this.objEntityContainer[0];
                    if (objChildEntity.Verified)
                    {
                        _Entity.ACC_CODE = objChildEntity.ACC_CODE;
                        _Entity.ACC_NAME01 = objChildEntity.ACC_NAME01;
                    }
                    else
                    {
                    }

                }else{
                  
                }
              
            }

            // The totals cover every line of this ARE_NO as read after the save.
            decimal lDrAmt = 0;
            decimal lCrAmt = 0;

            QueryRows objCal = new QueryRows(this.Trans);
            objCal.CommandText = "SELECT * FROM AREDTLM WHERE ARE_NO='"+(_Entity.ARE_NO ?? "").Replace("'", "''")+"'";
            objCal.Open();

            while(objCal.EOF == false)
            {
                if(objCal.getValue("SIGN_CODE") == "D")
                {
                    lDrAmt += Math.Abs(objCal.getDecimal("ARE_DET_AMT"));
                }else
                {
                    lCrAmt += Math.Abs(objCal.getDecimal("ARE_DET_AMT"));
                }

                objCal.MoveNext();

            }

            objCal.Close();

            _Entity.ARE_DR_AMT = lDrAmt;
            _Entity.ARE_CR_AMT = lCrAmt;
            _Entity.DIFF_DET_AMT = _Entity.ARE_DR_AMT - _Entity.ARE_CR_AMT;

			// Set only after a successful save; every earlier return leaves the status unchanged.
			_Entity.DATA_STATUS_CODE = "Verified";
            return _Entity;
        }

        
        public UID02206BE Update(UID02206BE _Entity)
        {
            /* -- Security -- */
            if (_DocsPermission.AccessRight("UID02206B", this.ZZLOGON_ID, "UPDATE") == false)
            {
                _Entity.Exceptions.Add(new LogisticException("UID02206B", "NotUpdateRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "UPDATE";

            // An empty ARE_DT is recorded, but Verify still runs, so its errors come back together
            // with this one.
            if (_Entity.ARE_DT == "")
            {
                _Entity.Exceptions.Add(new LogisticException("ARE_DT", "DataMiss", ""));
            }
            

            _Entity = this.Verify(_Entity);
            
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }
            
            // Finds the line by ARE_DT, narrowed by UpdateCondition for AREDTLM; a row excluded by
            // those rules comes back as DataNotFd.
            this.objRetrieveEntity = new CriteriaRetrieve(typeof(AREDTLMEntity));
            
            this.objCondition = this.objRetrieveEntity.NewCondition();
            this.objCondition.Equals("ARE_DT", _Entity.ARE_DT);

            _DataPermission.TABLE_NAME = "AREDTLM";
            _DataPermission.UpdateCondition(this.objCondition);

            EntityObject objUpdate = this.Trans.RetrieveEntity(this.objRetrieveEntity);

            if (objUpdate != null)
            {
                var objEntity = (AREDTLMEntity)objUpdate;

                // An unverified row and no row both give DataNotFd, so the caller cannot tell them
                // apart.
                if (objEntity.Verified)
                {
                    objEntity.ZCHG_DATE = DateTime.Now;
                    objEntity.ZCHG_USER = this.ZZLOGON_ID;
                    // Recomputed from the rate and the foreign amount as in AddNew, so any
                    // ARE_DET_AMT the caller sent is replaced.
                    _Entity.ARE_DET_AMT = _Entity.XCHG_RATE * _Entity.ARE_CCY_AMT;
                    
                    // Every editable field, ARE_NO and ARE_DT included, is overwritten from the
                    // entity; creation audit fields and security codes stay as stored.
                    objEntity.ARE_NO = _Entity.ARE_NO;
				    objEntity.ARE_DT = _Entity.ARE_DT;
				    objEntity.SERIAL_NO = _Entity.SERIAL_NO;
				    objEntity.CCY_CODE = _Entity.CCY_CODE;
				    objEntity.XCHG_RATE = _Entity.XCHG_RATE;
				    objEntity.ACC_CODE = _Entity.ACC_CODE;
				    objEntity.SIGN_CODE = _Entity.SIGN_CODE;
				    objEntity.ARE_CCY_AMT = _Entity.ARE_CCY_AMT;
				    objEntity.ARE_DET_AMT = _Entity.ARE_DET_AMT;
				    objEntity.ARE_RMKS = _Entity.ARE_RMKS;
                    
                    this.Trans.SaveChanges(objEntity);

                    ZZTrace.Debug(ZFILE_NAME,"_Entity.CCY_CODE=" + _Entity.CCY_CODE);
                    // The lookups after the save only refresh the entity returned to the caller,
                    // as in AddNew.
                    if (!Util.IsNullOrEmpty(_Entity.CCY_CODE))
                    {
                        this.objRetrieveEntity = new CriteriaRetrieve(typeof(CCYRTBMEntity));
                        this.objRetrieveEntity.Top = 1;
                        this.objCondition = this.objRetrieveEntity.NewCondition();
                        this.objCondition.Equals("CCY_CODE", _Entity.CCY_CODE);
                        _DataPermission.TABLE_NAME = "CCYRTBM";
                        _DataPermission.AccessCondition(this.objCondition);
                        this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);
                        
                        ZZTrace.Debug(ZFILE_NAME,"CCYRTBM" + this.objEntityContainer.Count);

                        if (this.objEntityContainer.Count > 0)
                        {
                            var objChildEntity = (CCYRTBMEntity)this.objEntityContainer[0];
                            if (objChildEntity.Verified)
                            {
                                _Entity.CCY_CODE = objChildEntity.CCY_CODE;
                                _Entity.XCHG_RATE = objChildEntity.XCHG_RATE;
                            }
                            else
                            {
                            }

                        }else{
                          
                        }
                      
                    }

                    ZZTrace.Debug(ZFILE_NAME,"_Entity.ACC_CODE=" + _Entity.ACC_CODE);
                    if (!Util.IsNullOrEmpty(_Entity.ACC_CODE))
                    {
                        this.objRetrieveEntity = new CriteriaRetrieve(typeof(ACCDTBMEntity));
                        this.objRetrieveEntity.Top = 1;
                        this.objCondition = this.objRetrieveEntity.NewCondition();
                        this.objCondition.Equals("ACC_CODE", _Entity.ACC_CODE);
                        _DataPermission.TABLE_NAME = "ACCDTBM";
                        _DataPermission.AccessCondition(this.objCondition);
                        this.objEntityContainer = this.Trans.RetrieveEntitys(this.objRetrieveEntity);
                        
                        ZZTrace.Debug(ZFILE_NAME,"ACCDTBM" + this.objEntityContainer.Count);

                        if (this.objEntityContainer.Count > 0)
                        {
                            var objChildEntity = (ACCDTBMEntity)this.objEntityContainer[0];
                            if (objChildEntity.Verified)
                            {
                                _Entity.ACC_CODE = objChildEntity.ACC_CODE;
                                _Entity.ACC_NAME01 = objChildEntity.ACC_NAME01;
                            }
                            else
                            {
                            }

                        }else{
                          
                        }
                      
                    }

                    // Totals are built over this ARE_NO's lines as read after the save.
                    decimal lDrAmt = 0;
                    decimal lCrAmt = 0;

                    QueryRows objCal = new QueryRows(this.Trans);
                    objCal.CommandText = "SELECT * FROM AREDTLM WHERE ARE_NO='"+(_Entity.ARE_NO ?? "").Replace("'", "''")+"'";
                    objCal.Open();

                    while(objCal.EOF == false)
                    {
                        if(objCal.getValue("SIGN_CODE") == "D")
                        {
                            lDrAmt += Math.Abs(objCal.getDecimal("ARE_DET_AMT"));
                        }else
                        {
                            lCrAmt += Math.Abs(objCal.getDecimal("ARE_DET_AMT"));
                        }

                        objCal.MoveNext();
                
                    }

                    objCal.Close();

                    _Entity.ARE_DR_AMT = lDrAmt;
                    _Entity.ARE_CR_AMT = lCrAmt;
                    _Entity.DIFF_DET_AMT = _Entity.ARE_DR_AMT - _Entity.ARE_CR_AMT;

                    // The audit and security values returned come from the stored row, now
                    // carrying the new change date and user.
                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
                    _Entity.UZADD_USER = objEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = objEntity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("ARE_DT", "DataNotFd", ""));
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("ARE_DT", "DataNotFd", ""));
            }
  
            return _Entity;
        }

        
        public UID02206BE Delete(UID02206BE _Entity)
        {
            /* -- Security -- */
            if (_DocsPermission.AccessRight("UID02206B", this.ZZLOGON_ID, "DELETE") == false)
            {
                _Entity.Exceptions.Add(new LogisticException("UID02206B", "NotDeleteRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "DELETE";

            // Unlike Update, an empty ARE_DT returns at once, before any other check.
            if (_Entity.ARE_DT == "")
            {
                _Entity.Exceptions.Add(new LogisticException("ARE_DT", "DataMiss", ""));
                return _Entity;
            }

            // The same header-status check that Verify runs, done here directly because Delete
            // does not call Verify; a refused status throws.
            CriteriaRetrieve objStatusCR = new CriteriaRetrieve(typeof(AREHDTMEntity));
            
            objCondition = objStatusCR.NewCondition();
            objCondition.Equals("ARE_NO", _Entity.ARE_NO);

            EntityObject objStatus = this.Trans.RetrieveEntity(objStatusCR);

            if (objStatus != null)
            {
                AREHDTMEntity objHeader = (AREHDTMEntity)objStatus;

                ZZStatusCheck objStatusCheck = new ZZStatusCheck();
                objStatusCheck.Trans = this.Trans;

                if (objStatusCheck.Validate("ODTP_CODE_DT", objHeader.ODTP_STATUS, _Entity.ATVT_CODE) == false)
                {
                    throw new LogisticException("ODTP_STATUS", objStatusCheck.Caption, objHeader.ODTP_STATUS);
                }
            }
            
            this.objRetrieveEntity = new CriteriaRetrieve(typeof(AREDTLMEntity));
            
            this.objCondition = this.objRetrieveEntity.NewCondition();
            // The line to delete is found by ARE_DT alone and narrowed by DeleteCondition, with
            // TABLE_NAME as the last permission call left it.
            this.objCondition.Equals("ARE_DT", _Entity.ARE_DT);

            _DataPermission.DeleteCondition(this.objCondition);

            EntityObject objDelete = this.Trans.RetrieveEntity(this.objRetrieveEntity);

            if (objDelete != null)
            {
                if (objDelete.Verified)
                {
                    // Totals are then recomputed over this ARE_NO's lines as read after the delete
                    // call.
                    this.Trans.DeleteEntity(objDelete);
                    
                    decimal lDrAmt = 0;
                    decimal lCrAmt = 0;

                    QueryRows objCal = new QueryRows(this.Trans);
                    objCal.CommandText = "SELECT * FROM AREDTLM WHERE ARE_NO='"+(_Entity.ARE_NO ?? "").Replace("'", "''")+"'";
                    objCal.Open();

                    while(objCal.EOF == false)
                    {
                        if(objCal.getValue("SIGN_CODE") == "D")
                        {
                            lDrAmt += Math.Abs(objCal.getDecimal("ARE_DET_AMT"));
                        }else
                        {
                            lCrAmt += Math.Abs(objCal.getDecimal("ARE_DET_AMT"));
                        }

                        objCal.MoveNext();
                
                    }

                    objCal.Close();

                    _Entity.ARE_DR_AMT = lDrAmt;
                    _Entity.ARE_CR_AMT = lCrAmt;
                    _Entity.DIFF_DET_AMT = _Entity.ARE_DR_AMT - _Entity.ARE_CR_AMT;

                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("ARE_DT", "DataNotFd", ""));
                    return _Entity;
                }
            }
            else
            {
                // With no matching row, the totals keep whatever values the caller sent.
                _Entity.Exceptions.Add(new LogisticException("ARE_DT", "DataNotFd", ""));
            }
            return _Entity;
        }        
        /* -- BEGIN USER-DEFINE AREA -- */
        
        public UID02206BE UserDefine(XEventArgs cMethod, UID02206BE _Entity)
        {
            // Returns the entity as received.
            return _Entity;
        }
        /* -- END USER-DEFINE AREA -- */
    }
}
