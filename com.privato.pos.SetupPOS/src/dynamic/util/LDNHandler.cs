/*
 * Static handlers invoked with Param arrays from the dynamic setup UI check, fill and prune UI
 * objects against the configured device entries. Each handler reads its Param list by position or
 * by Type, logs a warning and does nothing more when the shape is wrong, and then edits UIString
 * or UIChoice objects in place. Device data comes from the EntryManager singleton: logical names,
 * ServiceObject.Name and LogicalName.Name. Several handlers look at the ON_ENTRY ActionAdd actions
 * attached to choice items and treat an add action with an empty item list as a sign to remove or
 * rename something. No handler keeps state between calls, so they can be called in any order.
 */
using System;
using System.Collections;

using com.privato.pos.SetupPOS.dynamic.data;
using com.privato.pos.SetupPOS.dynamic.ui;
using com.privato.pos.SetupPOS.prop;
using com.privato.pos.SetupPOS.util;
using com.privato.pos.SetupPOS.dynamic.action;

namespace com.privato.pos.SetupPOS.dynamic.util {

    /// <summary>
    /// Logical Device Name handler
    /// </summary>    
    public class LDNHandler {
        /// <summary>
        /// Accepts a UIString field only when its logical device name is non-empty and no other
        /// entry already uses it. On rejection the field is rolled back to PreviousValue. Each
        /// PARAM_TYPE_ID parameter that holds a UIString gets exactly one SetValidValue call with
        /// the verdict and a localized message. Parameters of any other type only log a warning.
        /// </summary>
        public static void CheckLDN(Param[] aobjParam) {
            // The instance is taken before the try block so that the finally block can release it
            // on every path, including after a logged SetupPOSException.
            Localize objRes = Localize.Instance;
            try {
                for (int i=0; i < aobjParam.Length; i++) {
                    switch (aobjParam[i].Type) {
                        case Param.PARAM_TYPE_ID:
                            UIObject obj=aobjParam[i].UIObject;
                            if (obj is UIString) {
                                UIString uiString=(UIString)obj;
                                
                                String value=uiString.GetProperty();
                                bool valid=true;
                                String message="";
                                // Example: a cleared field gives "", so valid becomes false, the
                                // field is restored and the empty-name message is used. The
                                // duplicate scan is skipped in that case.
                                if (value.Length==0) {
                                    valid=false;
                                    uiString.SetProperty(uiString.PreviousValue);
                                    message=objRes.GetString("DynamicUI_msg_ldn_empty");
                                }
                                else {                                    
                                    // Every entry is compared, not only entries of the same device
                                    // category, so a name has to be unique across all categories.
                                    EntryManager entryManager=EntryManager.Instance;
                                    System.Collections.IEnumerator entryIterator = entryManager.GetEntries().GetEnumerator();
                                    while (entryIterator.MoveNext()) {
                                        Entry entry=(Entry)entryIterator.Current;
                                        // The entry that owns this field is skipped, so an
                                        // unchanged name is not flagged as a duplicate of itself.
                                        // Example: entries A "P1" and B "P2"; renaming B to "P1"
                                        // fails, while keeping B as "P2" passes.
                                        if (entry!=uiString.m_objUIParent.Entry) {
                                            // The C# == on strings compares values ordinally, so
                                            // the match is case-sensitive: "p1" does not collide
                                            // with "P1".
                                            if (value==entry["LogicalName.Name"]) {
                                                valid=false;
                                                // The loop keeps going after a match. Any further
                                                // match repeats the same rollback and message, so
                                                // the outcome is the same as stopping at the first
                                                // one.
                                                uiString.SetProperty(uiString.PreviousValue);
                                                message=objRes.GetString("DynamicUI_msg_ldn_exist");
                                            }
                                        }
                                    }
                                }
                                // When both checks pass, this call gets true and an empty message.
                                // That clears any earlier invalid state on the field.
                                uiString.SetValidValue(valid, message);
                            }    
                            break;
                        // Type codes 1 and 2 and any other code are all handled the same way: the
                        // parameter is ignored and a warning is logged.
                        case 1:
                            Log.Warn("Invalid parameter type.");
                            break;
                        case 2:
                            Log.Warn("Invalid parameter type.");
                            break;
                        default:
                            Log.Warn("Invalid parameter type.");
                            break;    
                    }
                }     
            }
            catch (SetupPOSException e) {
                Log.Error(e);
            }
            finally {
                // Runs after the loop whether or not an exception was caught, so every use of the
                // Localize instance is paired with a Release.
                objRes.Release();        
            }       
                       
        }

        /// <summary>
        /// Adds to one choice an item for each PosPrinter logical name whose entry's
        /// ServiceObject.Name equals the label selected in another choice. The method needs exactly
        /// two parameters: the choice to fill comes first, and the choice that supplies the service
        /// name comes second. Both must be PARAM_TYPE_ID UIChoice objects, or nothing is added.
        /// </summary>
        public static void AddAvailableLDN(Param[] aobjParam) {              
            // A wrong count is logged as an error and the method stops before any parameter is
            // read.
            if (aobjParam.Length!=2) {
                Log.Error("Invalid parameter size.");
                return;
            }           
            UIChoice uiModelToThrow=null;
            UIChoice uiModelReceived=null;
            try {
                for (int i=0; i< aobjParam.Length; i++) {
                    int type=aobjParam[i].Type;
                    if (type==Param.PARAM_TYPE_ID) {
                        if (aobjParam[i].UIObject is UIChoice) {
                            // The position of a parameter sets its role. Index 0 becomes the
                            // target list and index 1 becomes the source of the service name.
                            if (i==0) {
                                uiModelToThrow=(UIChoice)aobjParam[i].UIObject;
                            }
                            else {
                                if (i==1) {
                                    uiModelReceived=(UIChoice)aobjParam[i].UIObject;
                                }
                                else {
                                    Log.Warn("Invalid parameter size.");
                                }
                            }                                           
                        }  
                        else {
                            Log.Warn("Invalid parameter type.");
                        }
                    }
                    else {
                        Log.Warn("Invalid parameter type.");
                    }
                }
                // If either parameter was of the wrong type or kind, its variable stays null and
                // the method ends with only the warnings logged.
                if (uiModelToThrow!=null && uiModelReceived!=null) {                                    
                    String serviceToThrow=null;
                    if (uiModelReceived!=null) {
                        // The label text of the selected item is compared, not its Value, so the
                        // labels in the source choice must match the configured service object
                        // names.
                        serviceToThrow=uiModelReceived.GetSelectedItem().Label;
                    }
                    EntryManager entryManager=EntryManager.Instance;                
                    // Only names in the "PosPrinter" category are taken. Names in other categories
                    // never become items here.
                    ArrayList alLogicalNames=new ArrayList(entryManager.GetLogicalNames("PosPrinter"));
                    foreach (string ldn in alLogicalNames) {                    
                        Entry entry=entryManager.GetEntry(ldn);
                        String serviceAvail=entry["ServiceObject.Name"];                            
                        // Equals is an ordinal, case-sensitive string comparison. Example: with
                        // the label "SvcA" selected, logical names whose entry holds
                        // ServiceObject.Name "SvcA" are added, and names whose entry holds "svca"
                        // are not.
                        if (serviceToThrow.Equals(serviceAvail)) {                            
                            Element item=(Element)UIFactory.GetObject("item");
                            // The item value is the literal "1" followed by the logical name.
                            // Example: "PrinterA" gives "1PrinterA". The label text stays the bare
                            // name.
                            item.SetAttributes("value","1"+ldn);

                            // Two labels, one for en_EN and one for ja_JP, both show the same
                            // logical name, so the entry reads the same in either UI language.
                            Element labelEn=(Element)UIFactory.GetObject("label");
                            labelEn.SetAttributes("lang","en_EN");
                            labelEn.SetAttributes("value",ldn);
                            item.Add(labelEn);
                            Element labelJa=(Element)UIFactory.GetObject("label");
                            labelJa.SetAttributes("lang","ja_JP");
                            labelJa.SetAttributes("value",ldn);
                            item.Add(labelJa);                          
                            // Items are appended to whatever the target choice already holds.
                            // Nothing is cleared first, so each call adds the matches again.
                            uiModelToThrow.Add(item);
                        }
                    }   
                }
            }
             catch (SetupPOSException e) {
                Log.Error(e);
            }           
        }

        /// <summary>
        /// Writes into a UIString the first logical name, built from a base name, that no existing
        /// entry uses. The Type of each parameter sets its role. A PARAM_TYPE_ID UIString is the
        /// target, a type 1 Const is the first-choice base, and a type 2 XMLItemValue is the
        /// fallback base.
        /// </summary>
        public static void GetNextValidLDN(Param[] aobjParam) {            
            UIString uiLDN=null;                        
            String ldnValKit=null;
            String ldnValTM=null;
            try {
                // If several parameters share a type, the last one wins. A PARAM_TYPE_ID parameter
                // that is not a UIString leaves an earlier target in place.
                for (int i=0; i< aobjParam.Length; i++) {
                    switch (aobjParam[i].Type) {
                        case Param.PARAM_TYPE_ID:
                            if (aobjParam[i].UIObject is UIString) {
                                uiLDN=(UIString)aobjParam[i].UIObject;                        
                            }
                            else {
                                Log.Warn("Invalid parameter type.");
                            }
                            break;                        
                        case 2:                                                                                                                                                                    
                            ldnValTM=aobjParam[i].XMLItemValue;                                                                            
                            break;                        
                        case 1:
                            ldnValKit=aobjParam[i].Const;
                            break;
                        default:
                            Log.Warn("Invalid parameter type.");
                            break;    
                    }                    
                }  
                String startLDN=null;
                // A non-empty Const overrides the XML item value. An empty Const ("") falls back
                // to the type 2 value, which may itself be null or empty.
                if (ldnValKit!=null && ldnValKit.Length>0) {
                    startLDN=ldnValKit;
                }
                else {
                    startLDN=ldnValTM;
                }
                // Without a target field or a base name the field is left untouched. An empty base
                // from the type 2 parameter still goes through the loop below.
                if (uiLDN !=null && startLDN!=null) {                                        
                    ArrayList allLDN=new ArrayList(EntryManager.Instance.GetLogicalNames());
                    // The base name is tried unchanged first, and numeric suffixes start at 2.
                    // Example: with base "LD" and existing "LD" and "LD2", the code tries LD, LD2
                    // and then LD3, and sets "LD3".
                    int count=2;
                    String nextLDN=startLDN;
                    // ArrayList.Contains uses string Equals, so the check is exact and
                    // case-sensitive, and it covers logical names from all categories.
                    while (allLDN.Contains(nextLDN)) {
                        nextLDN=startLDN+count++;                               
                    }
                    uiLDN.Set(nextLDN);                    
                }           
            }
            catch (SetupPOSException e) {
                Log.Error(e);
            }                                   
        }

        /// <summary>
        /// Removes device classes from a choice. It reads the UnitPackageDeviceList property, drops
        /// its first and last characters and splits the rest on ';'. The first parameter must be
        /// type 1 and its Const names another UI object. The second must be a PARAM_TYPE_ID
        /// UIChoice of device classes. An item is removed when its ON_ENTRY add action for that
        /// object adds nothing. "LineDisplay" is also removed when every listed device is in the
        /// hard-coded list and the TM property does not equal "TM-OLD".
        /// </summary>
        public static void CheckDevCat(Param[] aobjParam) {
            try {                            
                SetupPOSProps props=SetupPOSProps.Instance;
                String devCatStr=props.GetString("UnitPackageDeviceList");
                String deviceTM=props.GetString("Supported.device.TM-OLD");
                // The first element has a special role: when the package lists a single device,
                // only that element is checked. For lists of several devices, any of the four
                // elements counts.
                String[] devThatSup={"ST-EP4","TM-T81_203","TM-T82","TM-T82-42C"};    
                // Example: "[A;B]" becomes "A;B" and then {"A","B"}. A property of length zero or
                // one makes one of these Remove calls throw ArgumentOutOfRangeException, which the
                // general catch logs.
                devCatStr=devCatStr.Remove(0,1);
                devCatStr=devCatStr.Remove(devCatStr.Length-1,1);
                // Split keeps empty fields, so an extra ';' gives an empty name. That name matches
                // no element of devThatSup and stops the "all supported" case from applying.
                String[] devCat=devCatStr.Split(';');                       
                if (aobjParam.Length==2) {
                    if (aobjParam[0].Type==1 && aobjParam[1].Type==Param.PARAM_TYPE_ID) {                        
                        String uiObjectIDToThrow=aobjParam[0].Const;
                        UIObject objDeviceClass=aobjParam[1].UIObject;
                        ArrayList itemsToRemove=new ArrayList();
                        if (objDeviceClass is UIChoice) {
                            UIChoice uiDeviceClass=(UIChoice)objDeviceClass;
                            ArrayList items=uiDeviceClass.GetListofItems();
                            if (items !=null && items.Count>0) {
                                foreach (object o in items) {
                                    Item item=(Item)o;
                                    ArrayList itemActions=item.ListOfActions;
                                    foreach(object o2 in itemActions) {                                    
                                        com.privato.pos.SetupPOS.dynamic.action.Action act=(com.privato.pos.SetupPOS.dynamic.action.Action)o2;                                    
                                        // Only ActionAdd actions of type ACTION_ON_ENTRY are
                                        // looked at. Other actions on the item do not affect
                                        // removal.
                                        if (act is ActionAdd && act.Type==com.privato.pos.SetupPOS.dynamic.action.Action.ACTION_ON_ENTRY) {                                    
                                            ActionAdd actionAdd=(ActionAdd)act;                                                                            
                                            if (actionAdd.GetUIObjectID().Equals(uiObjectIDToThrow)) {                                            
                                                // An item whose add action for the named object
                                                // would add no entries is collected. Example: a
                                                // class item whose ON_ENTRY add targets the object
                                                // with an empty list is removed from the choice.
                                                if (actionAdd.GetListAddedItems().Count==0) {                                                    
                                                    // Values are collected and removed after the scan,
                                                    // so the item list is not changed while it is being
                                                    // enumerated. An item with two matching actions is
                                                    // collected twice.
                                                    itemsToRemove.Add(item.Value);                                                    
                                                }
                                            }                                      
                                        }                                    
                                    }
                                }
                                // With exactly one device, "LineDisplay" is removed only if that
                                // device equals devThatSup[0] and the TM property differs from
                                // "TM-OLD".
                                if (devCat.Length==1) {
                                    if (devCat[0].Equals(devThatSup[0])) {
                                        if (!deviceTM.Equals("TM-OLD")) {                                        
                                            itemsToRemove.Add("LineDisplay");                                                                                      
                                        }
                                    }
                                }
                                else {
                                    // count is the number of listed devices found in devThatSup.
                                    // The inner break keeps each device from being counted more
                                    // than once.
                                    int count=0;
                                    for (int j=0; j< devCat.Length; j++) {
                                        for (int k=0; k<devThatSup.Length;k++) {
                                            if (devCat[j].Equals(devThatSup[k])) {
                                                count++;
                                                break;
                                            }
                                        }
                                    }
                                    // Example: devices {"X","Y"} where only X is in devThatSup
                                    // give count 1, which is not 2, so "LineDisplay" is kept.
                                    if (devCat.Length==count && !deviceTM.Equals("TM-OLD")) {
                                        itemsToRemove.Add("LineDisplay");                                    
                                    }
                                }
                            }
                            if (itemsToRemove.Count>0) {
                                foreach (string s in itemsToRemove) {
                                    // Removal is by item value. Both the "LineDisplay" literal and
                                    // the collected item.Value strings address items through that
                                    // same key.
                                    uiDeviceClass.Remove(s);
                                }
                            }
                        }
                        else {
                            Log.Warn("Invalid parameter type.");
                        } 
                    }
                    else {
                        Log.Warn("Invalid parameter type.");
                    }
                }
                else {
                    Log.Warn("Invalid parameter number.");
                }              
            }
            catch (SetupPOSException e) {
                Log.Error(e);
            }
            catch (Exception ex) {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// When a flag property on the parent equals "TRUE" and the given UIString has focus, reads
        /// the serial ports through a new UposPortConfig and marks the field valid with an empty
        /// message. The first parameter must be type 2, giving both the UIParent and the XMLItem
        /// key. The second must be PARAM_TYPE_ID.
        /// </summary>
        public static void CheckSerialPort_EP(Param[] aobjParam) {
            UIParent uiParent=null;            
            Localize objRes=Localize.Instance;
            try {
                if (aobjParam.Length==2) {
                    if (aobjParam[0].Type==2 && aobjParam[1].Type==Param.PARAM_TYPE_ID) {
                        uiParent=aobjParam[0].UIParent;
                        String xmlitem=aobjParam[0].XMLItem;                        
                        UIObject obj=aobjParam[1].UIObject;
                        // GetProperty is checked for null before Equals is called on it. The
                        // comparison with "TRUE" is case-sensitive, so "true" takes the warning
                        // branch.
                        if (uiParent!=null && uiParent.GetProperty(xmlitem)!=null && uiParent.GetProperty(xmlitem).Equals("TRUE")) {           
                            // A field without focus gets no SetValidValue call at all and leaves
                            // only a warning.
                            if (obj!=null && obj is UIString && ((UIString)obj).GetFocusState()) {
                                UIString uiPort=(UIString)obj;
                                uiPort.GetProperty();
                                // A new UposPortConfig is built on each call, so no port data
                                // carries over from an earlier call.
                                com.privato.pos.SetupPOS.port.UposPortConfig serialPorts=new com.privato.pos.SetupPOS.port.UposPortConfig();  
		                        serialPorts.EPurasGetSerialPorts();                                                        
                                // On this path the verdict passed is always true with an empty
                                // message.
                                uiPort.SetValidValue(true, "");                                                                                                           
                            }
                            else {
                                Log.Warn("Invalid parameter type.");
                            }
                        }                        
                        else {
                            Log.Warn("Invalid parameter type.");
                        }
                    }
                    else {
                        Log.Warn("Invalid parameter type.");
                    }                    
                }
                else {
                    Log.Warn("Invalid parameter number.");
                }
            }
            catch (SetupPOSException e) {
                Log.Error(e);
            }
            catch (Exception ex) {
                Log.Error(ex);
            }                       
        }

        /// <summary>
        /// Works like the serial-port handler, with the same parameter shape, flag test and focus
        /// gate, but asks UposPortConfig for the parallel ports before marking the field valid.
        /// </summary>
        public static void CheckParallelPort_EP(Param[] aobjParam) {
            UIParent uiParent=null;            
            Localize objRes=Localize.Instance;
            try {
                if (aobjParam.Length==2) {
                    if (aobjParam[0].Type==2 && aobjParam[1].Type==Param.PARAM_TYPE_ID) {
                        uiParent=aobjParam[0].UIParent;
                        String xmlitem=aobjParam[0].XMLItem;                        
                        UIObject obj=aobjParam[1].UIObject;
                        if (uiParent!=null && uiParent.GetProperty(xmlitem)!=null && uiParent.GetProperty(xmlitem).Equals("TRUE")) {           
                            if (obj!=null && obj is UIString && ((UIString)obj).GetFocusState()) {
                                UIString uiPort=(UIString)obj;
                                uiPort.GetProperty();
                                com.privato.pos.SetupPOS.port.UposPortConfig parallelPorts=new com.privato.pos.SetupPOS.port.UposPortConfig();  
		                        parallelPorts.EPurasGetParallelPorts();                                                        
                                uiPort.SetValidValue(true, "");                                                                                                           
                            }
                            else {
                                Log.Warn("Invalid parameter type.");
                            }
                        }                        
                        else {
                            Log.Warn("Invalid parameter type.");
                        }
                    }
                    else {
                        Log.Warn("Invalid parameter type.");
                    }                    
                }
                else {
                    Log.Warn("Invalid parameter number.");
                }
            }
            catch (SetupPOSException e) {
                Log.Error(e);
            }
            catch (Exception ex) {
                Log.Error(ex);
            }                       
        }

        /// <summary>
        /// Sets whether a UI object is visible from two properties of the parent of the first
        /// parameter. Exactly three parameters are needed: type 2, then PARAM_TYPE_ID, then type 2.
        /// The XMLItem keys of the two type 2 parameters name the properties that are read.
        /// </summary>
        public static void CheckAndHide_EP(Param[] aobjParam) {
            UIParent uiParent=null;
            try {
                if (aobjParam.Length==3) {
                    if (aobjParam[0].Type==2 && aobjParam[1].Type==Param.PARAM_TYPE_ID && aobjParam[2].Type==2) {
                        uiParent=aobjParam[0].UIParent;
                        String xmlitem=aobjParam[0].XMLItem;
                        String xmlitemOther=aobjParam[2].XMLItem;
                        UIObject obj=aobjParam[1].UIObject;
                        // Example: if the first property is "TRUE", the object is hidden. If it is
                        // "FALSE" and the second is "USB", the object is shown. If it is "FALSE"
                        // and the second is anything else, visibility is left as it is.
                        if (uiParent!=null && uiParent.GetProperty(xmlitem)!=null && obj!=null && uiParent.GetProperty(xmlitem).Equals("TRUE")) {
                            obj.Hide();
                        }
                        else if (uiParent.GetProperty(xmlitemOther).Equals("USB")){
                            obj.Show();
                        }
                    }
                    else {
                        Log.Warn("Invalid parameter number.");
                    }
                }
                else {
                    Log.Warn("Invalid parameter number.");
                }
            }
            catch (SetupPOSException e) {
                Log.Error(e);
            }
            catch (Exception ex) {
                Log.Error(ex);
            }            
        }

         /// <summary>
         /// Removes port items from a port choice for logical names that would add no standard
         /// profile. The three PARAM_TYPE_ID UIChoice parameters are, in order, the port list, the
         /// standard-profile list and the logical-name list. Any other shape only logs a warning,
         /// or does nothing when a type check on the objects fails.
         /// </summary>
         public static void CheckAndHideCDPortType_EP(Param[] aobjParam) {            
            UIParent uiParent=null;
            try {
                if (aobjParam.Length==3) {
                    if (aobjParam[0].Type==Param.PARAM_TYPE_ID && aobjParam[1].Type==Param.PARAM_TYPE_ID && aobjParam[2].Type==Param.PARAM_TYPE_ID) {
                        uiParent=aobjParam[0].UIParent;                        
                        UIObject objPort=aobjParam[0].UIObject;                                        
                        UIObject objStandardProfile=aobjParam[1].UIObject;
                        UIObject objLDN=aobjParam[2].UIObject;                                           
                        if (uiParent!=null && objPort!=null && objPort is UIChoice && objStandardProfile!=null && objStandardProfile is UIChoice && objLDN!=null && objLDN is UIChoice) {
                            UIChoice uiPort=(UIChoice)objPort;
                            UIChoice uiStandardProfile=(UIChoice)objStandardProfile;
                            UIChoice uiLDN=(UIChoice)objLDN; 
                            bool mustRemove=false;
                            //Check if profile are added
                            if (uiStandardProfile.GetListofItems().Count==0) {
                                mustRemove=true;
                            }
                            else {
                                ArrayList itemsLDN=uiLDN.GetListofItems();
                                foreach (Item item in itemsLDN) {
                                    ArrayList itemActions=item.ListOfActions;
                                    foreach(object o2 in itemActions) {                                    
                                        com.privato.pos.SetupPOS.dynamic.action.Action act=(com.privato.pos.SetupPOS.dynamic.action.Action)o2;
                                        if (act is ActionAdd && act.Type==com.privato.pos.SetupPOS.dynamic.action.Action.ACTION_ON_ENTRY) {                                    
                                            ActionAdd actionAdd=(ActionAdd)act;                                                                            
                                            if (actionAdd.GetUIObjectID().Equals(uiStandardProfile.ID)) {                                            
                                                if (actionAdd.GetListAddedItems().Count==0) {                                                    
                                                    mustRemove=true;
                                                    // The break leaves only the inner action loop. The
                                                    // outer loop goes on, but mustRemove cannot be
                                                    // reset.
                                                    break;                                                    
                                                }
                                            }                                      
                                        }                                    
                                    }
                                }
                            }
                            //Just remove unused ports if mustRemove and if the number of ports and ldn is the same
                            if (mustRemove && uiPort.GetListofItems().Count==uiLDN.GetListofItems().Count) {
                                ArrayList portsToRemove=new ArrayList();
                                Hashtable portsHash=new Hashtable();
                                ArrayList ports=uiPort.GetListofItems();
                                ArrayList itemsLDN=uiLDN.GetListofItems();                                
                                foreach (Item item in itemsLDN) {
                                    string keyItemPort=item.Value;                                    
                                    // Logical-name items are keyed by Value. A duplicate Value
                                    // makes Hashtable.Add throw ArgumentException, which the
                                    // general catch logs, and no port is removed.
                                    portsHash.Add(keyItemPort,item);
                                }
                                foreach (Item port in ports) {
                                    string value=port.Value;
                                    // A port is paired with the logical-name item that has the
                                    // same Value string, not with the item at the same position. A
                                    // port with no such item reads null and is kept.
                                    Item itemLDN=(Item)portsHash[value];
                                    if (itemLDN!=null) {
                                        ArrayList itemActions=itemLDN.ListOfActions;
                                        foreach(object o2 in itemActions) {                                    
                                            com.privato.pos.SetupPOS.dynamic.action.Action act=(com.privato.pos.SetupPOS.dynamic.action.Action)o2;
                                            if (act is ActionAdd && act.Type==com.privato.pos.SetupPOS.dynamic.action.Action.ACTION_ON_ENTRY) {                                    
                                                ActionAdd actionAdd=(ActionAdd)act;                                                                            
                                                if (actionAdd.GetUIObjectID().Equals(uiStandardProfile.ID)) {                                            
                                                    if (actionAdd.GetListAddedItems().Count==0) {                                                    
                                                        // The break records each port at most once, at its
                                                        // first empty add action for the profile list.
                                                        portsToRemove.Add(value);
                                                        break;
                                                    } 
                                                }                                      
                                            }                                    
                                        }
                                    }                      
                                }
                                // Removal is deferred until the scan ends, so the port list is not
                                // changed while it is enumerated.
                                foreach(string val in portsToRemove) {
                                    uiPort.Remove(val);
                                }
                            }                          
                        }                                           
                    }
                    else {
                        Log.Warn("Invalid parameter number.");
                    }
                }
                else {
                    Log.Warn("Invalid parameter number.");
                }
            }
            catch (SetupPOSException e) {
                Log.Error(e);
            }
            catch (Exception ex) {
                Log.Error(ex);
            }                      
        }

        /// <summary>
        /// Changes the port and profile options from the actions attached to profile items. The
        /// four PARAM_TYPE_ID UIChoice parameters are, in order, port, profile, standard profile
        /// and logical name. For each profile item, the first ON_ENTRY add action is examined, and
        /// only if it targets the standard-profile choice. Each item it adds is looked at through
        /// its own add action for the logical-name choice. When that action adds nothing, "Serial"
        /// profiles drop the added item and a "USB" profile with added value "2" removes "USB" from
        /// the ports.
        /// </summary>
        public static void CheckAndHideLDPortType_EP(Param[] aobjParam) {            
            UIParent uiParent=null;
            try {
                if (aobjParam.Length==4) {
                    if (aobjParam[0].Type==Param.PARAM_TYPE_ID && aobjParam[1].Type==Param.PARAM_TYPE_ID && aobjParam[2].Type==Param.PARAM_TYPE_ID && aobjParam[3].Type==Param.PARAM_TYPE_ID) {
                        uiParent=aobjParam[0].UIParent;                        
                        UIObject objPort=aobjParam[0].UIObject;              
                        UIObject objProfile=aobjParam[1].UIObject;
                        UIObject objStandardProfile=aobjParam[2].UIObject;
                        UIObject objLDN=aobjParam[3].UIObject;                        
                        if (uiParent!=null && objPort!=null && objPort is UIChoice && objProfile!=null && objProfile is UIChoice && objStandardProfile!=null && objStandardProfile is UIChoice && objLDN!=null && objLDN is UIChoice ) {
                            UIChoice uiPort=(UIChoice)objPort;
                            UIChoice uiProfile=(UIChoice)objProfile;
                            UIChoice uiStandardProfile=(UIChoice)objStandardProfile;
                            UIChoice uiLDN=(UIChoice)objLDN;   
                            bool hideUSB=false;   
                            //Go through all the profiles
                            ArrayList standardProfileItems=uiProfile.GetListofItems();
                            foreach (Item standardProfileItem in standardProfileItems) {
                                string standardProfileValue=standardProfileItem.Value;
                                //Get the action of the profile
                                ArrayList itemActions=standardProfileItem.ListOfActions;
                                foreach(object o2 in itemActions) {                                    
                                    com.privato.pos.SetupPOS.dynamic.action.Action act=(com.privato.pos.SetupPOS.dynamic.action.Action)o2;
                                    //Add
                                    if (act is ActionAdd && act.Type==com.privato.pos.SetupPOS.dynamic.action.Action.ACTION_ON_ENTRY) {                                    
                                        ActionAdd actionAdd=(ActionAdd)act;                                                                            
                                        //Get the uiObject which should be modified
                                        if (actionAdd.GetUIObjectID().Equals(uiStandardProfile.ID)) {        
                                            ArrayList itemsAdded=actionAdd.GetListAddedItems();
                                            // ArrayList.Clone gives a shallow copy. The loop runs
                                            // over the copy while entries are removed from the
                                            // original list through Remove below.
                                            ArrayList itemsAdded2=(ArrayList)itemsAdded.Clone();
                                            //Go through all the added items
                                            foreach (Item ldn in itemsAdded2) {
                                                string value=ldn.Value;
                                                bool chooseThisLDN=false;
                                                ArrayList itemsToAdd=ldn.ListOfActions;
                                                //get action of the added item
                                                foreach (com.privato.pos.SetupPOS.dynamic.action.Action act2 in itemsToAdd) {
                                                    if (act2 is ActionAdd && act2.Type==com.privato.pos.SetupPOS.dynamic.action.Action.ACTION_ON_ENTRY) {
                                                        // get the uiObject which should be modified
                                                        ActionAdd actionAdd2=(ActionAdd)act2;
                                                        // Only the first ON_ENTRY add action that targets
                                                        // the logical-name choice counts. The break after
                                                        // this block skips any later action.
                                                        if (actionAdd2.GetUIObjectID().Equals(uiLDN.ID)) {                                                
                                                            if (actionAdd2.GetListAddedItems().Count==0) {                                                    
                                                                // Example: a "USB" profile item whose add action
                                                                // adds an item with Value "2", and that item's
                                                                // logical-name add list is empty, sets hideUSB.
                                                                if (standardProfileValue.Equals("USB") && value.Equals("2")) {
                                                                    hideUSB=true;                                                             
                                                                }
                                                                // For a "Serial" profile, the added item is marked
                                                                // for removal when its logical-name add list is
                                                                // empty. For "USB" it stays in the list.
                                                                if (standardProfileValue.Equals("Serial")) {
                                                                    chooseThisLDN=true;
                                                                    break;
                                                                }                                                    
                                                            }
                                                            break;
                                                        }
                                                    }                                        
                                                }
                                                if (chooseThisLDN) {
                                                    // This shortens the list that GetListAddedItems
                                                    // returned for the profile action, not the clone
                                                    // being iterated.
                                                    itemsAdded.Remove(ldn);
                                                }
                                            }
                                        }  
                                        // This break is reached after the first ON_ENTRY add
                                        // action of a profile item whether or not that action
                                        // targeted the standard-profile choice, so later actions
                                        // on the same item are never examined.
                                        break;                                           
                                    }                              
                                }
                            }
                            // "USB" is removed once, after all profiles are processed, even if
                            // several profiles set the flag.
                            if (hideUSB) {
                                uiPort.Remove("USB");
                            }
                        }                                           
                    }
                    else {
                        Log.Warn("Invalid parameter number.");
                    }
                }
                else {
                    Log.Warn("Invalid parameter number.");
                }
            }
            catch (SetupPOSException e) {
                Log.Error(e);
            }
            catch (Exception ex) {
                Log.Error(ex);
            }  
        }

    }
}
