/*
 * Handles one screen's events between the UID02206BV view and the UID02206BM model. OnInit pulls
 * the database name, event arguments, status and logon id from the view. Process opens a writable
 * StreamContext, gives it to the model, then runs the base handling. Each event handler sends the
 * view's entity to the model and places the result and the event status and stage into the view
 * only on success. Every handler copies the result's exception list to the view. Render asks the
 * view for its values before drawing.
 */
using System;
using System.Data.OleDb;
using System.Diagnostics;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.File;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;

namespace Ixlelin.UserPanel
{		
	public class UID02206BUI : BaseAction
	{
		/// <summary>
		/// Tag passed with every ZZTrace message from this class.
		/// </summary>
		private const string	ZFILE_NAME  = "UID02206BC" ;
		private const string	IXLELIN_EDITION = "MIN" ;
		/// <summary>
		/// Shared by OnRetrieve and OnUserDef for the life of the instance, so Data entries set by
		/// one call stay set for later calls on the same object.
		/// </summary>
		private	XEventArgs					_XEventArgs = new XEventArgs()	;	
		private UID02206BM					_UID02206BM = new UID02206BM() ;
		
		WebLookup							objWebLookup = new WebLookup() ;
		WebOption							objWebOption = new WebOption() ;	
		WebCellsPanel						oWebWxfPanel = new WebCellsPanel();
		
		private ZZCaptions 					_Captions = new ZZCaptions();
		
		private UID02206BV					_UID02206BV = new UID02206BV() ;

		public UID02206BUI()
		{
		}
		
		/// <summary>
		/// Prepares the view's entity according to cDefined_Code, asks the model's Retrieves for a
		/// row, and keeps the result only if it is "Verified". It does not call Trans.Commit.
		/// </summary>
		public override void OnRetrieve(string cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;

			UID02206BE entity = _UID02206BV.Entity;
			
			// Lookup settings go both into the event arguments for the model and into ZZPanels
			// under UID02206B. ACTIVETAB can then restore the same lookup text and column.
			if(cDefined_Code == "LOOKUP"){
				if(_UID02206BV.ZZWebOption != ""){
				     if(_UID02206BV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN"){
						 _XEventArgs.Data["LOOKUP_DATA"] = _UID02206BV.ZZLookup;
	                     _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02206BV.ZZWebOption;
					
						 _UID02206BV.ZZPanels["UID02206B","lookup"] = _UID02206BV.ZZLookup;
	                     _UID02206BV.ZZPanels["UID02206B","column"] = _UID02206BV.ZZWebOption;	
                        
            		 }else{
						 // For ZZLOOKUP_ANY_COLUMN the model gets six columns, each prefixed by a
						 // semicolon, as ";AREDTLM.ARE_NO;AREDTLM.ARE_DT;...;AREDTLM.ARE_RMKS".
						 // The panel stores the marker itself instead of that list, so a restore
						 // keeps the any-column mode.
						 string ZZColumn = "" ;
						
						ZZColumn += ";AREDTLM.ARE_NO";
						ZZColumn += ";AREDTLM.ARE_DT";
						ZZColumn += ";AREDTLM.CCY_CODE";
						ZZColumn += ";AREDTLM.ACC_CODE";
						ZZColumn += ";AREDTLM.SIGN_CODE";
						ZZColumn += ";AREDTLM.ARE_RMKS";
						
						 _XEventArgs.Data["LOOKUP_DATA"] = _UID02206BV.ZZLookup;
	                     _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = ZZColumn;
						
						 _UID02206BV.ZZPanels["UID02206B","lookup"] = _UID02206BV.ZZLookup;
	                     _UID02206BV.ZZPanels["UID02206B","column"] = "ZZLOOKUP_ANY_COLUMN";	
					 }
				}else{
					 _XEventArgs.Data["LOOKUP_DATA"] = _UID02206BV.ZZLookup;
                     _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "ARE_DT";
					
					 _UID02206BV.ZZPanels["UID02206B","lookup"] = _UID02206BV.ZZLookup;
                     _UID02206BV.ZZPanels["UID02206B","column"] =  "ARE_DT";		
				}
				
			
                 			
			}else if(cDefined_Code == "PICKUP"){
				// ZZEventOpts is split on "|" and "=" with Base64 decoding, and only the ARE_DT
				// entry is copied into the entity.
				Spliter oSpl = new Spliter(_UID02206BV.ZZEventOpts);
				oSpl.Separator = '|'; 
				oSpl.Separatorb = '=';
				oSpl.DecodeBase64 = true;
				oSpl.Split();
							
				entity.ARE_DT = oSpl["ARE_DT"];
			}else if(cDefined_Code == "ACTIVETAB"){
                // Restores from ZZPanels the lookup text, column and stage saved under UID02206B,
                // plus the view_status context for the cells panel.
                _UID02206BV.ZZLookup = _UID02206BV.ZZPanels["UID02206B","lookup"];
				_UID02206BV.ZZWebOption = _UID02206BV.ZZPanels["UID02206B","column"];
				_UID02206BV.ZZEventStage = _UID02206BV.ZZPanels["UID02206B","stage"];	
                oWebWxfPanel.VIEW_STATUS = _UID02206BV.ZZPanels.getVContexts("UID02206B","view_status");

                entity.ARE_NO = _UID02206BV.ZZPanels["UID02206A","XARE_NO"];
			}
			
			// For every code, ARE_NO is set from the UID02206A panel's XARE_NO right before the
			// model call, whatever the branch above assigned.
			entity.ARE_NO = _UID02206BV.ZZPanels["UID02206A","XARE_NO"];

			
			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE1 ");
					
			UID02206BE resultEntity = _UID02206BM.Retrieves(_XEventArgs,entity);
			
			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + resultEntity.DATA_STATUS_CODE);
			foreach(LogisticException le in resultEntity.Exceptions){
				ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + le.Name + " - " + le.Logistic + " - " + le.Refx);	
			}
            
			ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + resultEntity.Exceptions.Count);
			ZZTrace.Debug(ZFILE_NAME,resultEntity.ARE_DT);
			
			// A result that is not "Verified" leaves the previous view entity and status in place,
			// though its exceptions still reach the view below.
			if(cDefined_Code == "LOOKUP"){
				if(resultEntity.DATA_STATUS_CODE == "Verified"){
					_UID02206BV.Entity = resultEntity;
					_UID02206BV.ZZVIEW_STATUS_CODE = _UID02206BV.ZZEventStatus;
			        _UID02206BV.ZZVIEW_STAGEU_CODE = _UID02206BV.ZZEventStage;
				}	
			}else{
				if(resultEntity.DATA_STATUS_CODE == "Verified"){
					_UID02206BV.Entity = resultEntity;
					_UID02206BV.ZZVIEW_STATUS_CODE = _UID02206BV.ZZEventStatus;
			    	_UID02206BV.ZZVIEW_STAGEU_CODE = _UID02206BV.ZZEventStage;
				}	
			}	
				
			_UID02206BV.Exceptions = resultEntity.Exceptions;
		}
	
		/// <summary>
		/// Commits only when the model returned no exceptions; otherwise the view keeps its entity
		/// and just shows the exceptions.
		/// </summary>
		public override void OnDefault()
		{
			UID02206BE resultEntity = _UID02206BM.Default(_UID02206BV.Entity);
			
			if(resultEntity.Exceptions.Count == 0){
				Trans.Commit();
				_UID02206BV.Entity = resultEntity;
				_UID02206BV.ZZVIEW_STATUS_CODE = _UID02206BV.ZZEventStatus;
			    _UID02206BV.ZZVIEW_STAGEU_CODE = _UID02206BV.ZZEventStage;
			}
			
			_UID02206BV.Exceptions = resultEntity.Exceptions;
		}
			
		public override void OnUpdate()
		{
			UID02206BE resultEntity = _UID02206BM.Update(_UID02206BV.Entity);
			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + resultEntity.DATA_STATUS_CODE);
			foreach(LogisticException le in resultEntity.Exceptions){
				ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + le.Name + " - " + le.Logistic + " - " + le.Refx);			
			}
			ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + resultEntity.Exceptions.Count);
			if(resultEntity.Exceptions.Count == 0){
				Trans.Commit();
				_UID02206BV.Entity = resultEntity;
				_UID02206BV.ZZVIEW_STATUS_CODE = _UID02206BV.ZZEventStatus;
			    _UID02206BV.ZZVIEW_STAGEU_CODE = _UID02206BV.ZZEventStage;
			}
			
			_UID02206BV.Exceptions = resultEntity.Exceptions;
		}
			
		public override void OnAddNew()
		{
			UID02206BE resultEntity = _UID02206BM.AddNew(_UID02206BV.Entity);
			
			ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE2 " + resultEntity.DATA_STATUS_CODE);
			foreach(LogisticException le in resultEntity.Exceptions){
				ZZTrace.Debug(ZFILE_NAME,"...123456...Exceptions " + le.Name + " - " + le.Logistic + " - " + le.Refx);		
			}
			ZZTrace.Debug(ZFILE_NAME,"...123456...Count " + resultEntity.Exceptions.Count);
			if(resultEntity.Exceptions.Count == 0){
				Trans.Commit();
				_UID02206BV.Entity = resultEntity;
				_UID02206BV.ZZVIEW_STATUS_CODE = _UID02206BV.ZZEventStatus;
			    _UID02206BV.ZZVIEW_STAGEU_CODE = _UID02206BV.ZZEventStage;
			}
			
			_UID02206BV.Exceptions = resultEntity.Exceptions;
		}

		public override void OnDelete()
		{
			// After a delete with no exceptions and a commit, the screen reloads through
			// OnRetrieve("NEXT"). That code matches none of the special branches, so it retrieves
			// with the current view entity and the ARE_NO from UID02206A. The view's exception
			// list is then reset from the delete result, replacing the one OnRetrieve assigned.
			UID02206BE resultEntity = _UID02206BM.Delete(_UID02206BV.Entity);

			if(resultEntity.Exceptions.Count == 0){
				Trans.Commit();
				OnRetrieve("NEXT");
				_UID02206BV.ZZVIEW_STATUS_CODE = _UID02206BV.ZZEventStatus;
			    _UID02206BV.ZZVIEW_STAGEU_CODE = _UID02206BV.ZZEventStage;
			}
			
			_UID02206BV.Exceptions = resultEntity.Exceptions;
		}
			
		/// <summary>
		/// Passes the model the action and code that fired, the current view status and the sender
		/// name UID02206B. Unlike the add, update and delete handlers, it does not call
		/// Trans.Commit.
		/// </summary>
		public override void OnUserDef(string cAction_Code, string cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			_XEventArgs.STATUS_CODE = _UID02206BV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02206B";
				
			UID02206BE resultEntity = _UID02206BM.UserDefine(_XEventArgs,_UID02206BV.Entity);
					
			if(resultEntity.Exceptions.Count == 0){
				_UID02206BV.Entity = resultEntity;
				_UID02206BV.ZZVIEW_STATUS_CODE = _UID02206BV.ZZEventStatus;
			    _UID02206BV.ZZVIEW_STAGEU_CODE = _UID02206BV.ZZEventStage;
				
			ZZTrace.Debug(ZFILE_NAME,cAction_Code + "," + cDefined_Code);
			}
			
			_UID02206BV.Exceptions = resultEntity.Exceptions;
		}
		/// <summary>
		/// Trans and ZZLiveBlock are handed to the model before Initialize and before base.Process,
		/// so both are in place when either runs.
		/// </summary>
		public override void Process()
		{
			try
			{
				Trans = new StreamContext(DbName);
				Trans.Writeable = true;
				
				_UID02206BM.Trans = Trans;
				_UID02206BM.ZZLiveBlock = _UID02206BV.ZZLiveBlock ;
				_UID02206BM.Initialize();
		
				base.Process();
		
				ZZTrace.Debug(ZFILE_NAME,"Process");
			}
			catch(LogisticException le)
			{
				// A LogisticException is added to the view's exception list as well as logged. A
				// failed rollback is logged but not rethrown.
				_UID02206BV.Exceptions.Add(le);
				ZZTrace.Error(ZFILE_NAME,le);	
				
				try{
					Trans.RollBack() ;
				}catch(Exception er){
					ZZTrace.Error(ZFILE_NAME,er);			
				}	
			}
			catch(Exception e)
			{
				// Other exceptions are only logged and never reach the view's list. A failing
				// rollback here is swallowed without logging.
				ZZTrace.Error(ZFILE_NAME,e);				
				try{
					Trans.RollBack() ;
				}catch(Exception){
				}
			}
			finally
			{
				Trans.Close();
				ZZTrace.Debug(ZFILE_NAME,"Finally");
			}	
		}
		
		/// <summary>
		/// The view's OnInit runs first because DbName, ZZEventArgs, the status code and the logon
		/// id are all read from it afterwards. setValue is called last.
		/// </summary>
		public override void OnInit(System.Web.HttpContext objHttpContext)
		{		
			_UID02206BV.OnInit(objHttpContext);

			DbName = _UID02206BV.DbName;			

			ZZEventArgs = _UID02206BV.ZZEventArgs;
            ZZVIEW_STATUS_CODE = _UID02206BV.ZZVIEW_STATUS_CODE;

			_UID02206BM.ZZLOGON_ID = _UID02206BV.ZZLOGON_ID;
			
			_UID02206BV.setValue();
		}
		
		public override void Render(System.Web.UI.HtmlTextWriter objTextWriter)
		{
			_UID02206BV.getValue() ;
						
			_UID02206BV.Render(objTextWriter) ;
		}
		
	}
}
