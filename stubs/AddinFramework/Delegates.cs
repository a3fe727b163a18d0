// Stands in for the add-in framework (ObroVik.MSO): the event handler delegates.
namespace ObroVik.MSO
{
    public delegate void OBDELIXEvents_EventHandler(object sender, System.EventArgs e);

    public delegate void OBDELIXError_EventHandler(OBDELIXErrorEventArgs e);

    public delegate void OBDELIXSendMessage_EventHandler(object sender, OBDELIXSendMessageEventArgs e);

    public delegate void OBDELIXRibbonBeforeCreate_EventHandler(object sender, string ribbonId);

    public delegate void OBDELIXOlItemSend_EventHandler(object sender, OBDELIXOlItemSendEventArgs e);

    public delegate void OBDELIXOlExplorerInlineResponse_EventHandler(object sender, object item);

    public delegate void OBDELIXOlNewInspector_EventHandler(object sender, object inspector);

    public delegate void OBDELIXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    public delegate void OBDELIXClick_EventHandler(object sender);
}
