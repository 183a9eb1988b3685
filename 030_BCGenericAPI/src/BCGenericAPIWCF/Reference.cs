namespace BCGenericAPI.BCGenericAPIWCF {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="BCGenericAPIWCF.AnalysisFacade")]
    public interface AnalysisFacade {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AnalysisFacade/SendToCalc", ReplyAction="http://tempuri.org/AnalysisFacade/SendToCalcResponse")]
        void SendToCalc(System.IO.Stream reportStream);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AnalysisFacade/RunAnalysis", ReplyAction="http://tempuri.org/AnalysisFacade/RunAnalysisResponse")]
        System.IO.Stream RunAnalysis(System.IO.Stream reportStream);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AnalysisFacade/RunAnalysisWithReportParameters", ReplyAction="http://tempuri.org/AnalysisFacade/RunAnalysisWithReportParametersResponse")]
        System.IO.Stream RunAnalysisWithReportParameters(System.IO.Stream reportStream);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AnalysisFacade/RunFloorAnalysis", ReplyAction="http://tempuri.org/AnalysisFacade/RunFloorAnalysisResponse")]
        System.IO.Stream RunFloorAnalysis(System.IO.Stream reportStream);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AnalysisFacade/RunAnalysisXML", ReplyAction="http://tempuri.org/AnalysisFacade/RunAnalysisXMLResponse")]
        string RunAnalysisXML(string payloadInputXML);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AnalysisFacade/GenerateMemberReport", ReplyAction="http://tempuri.org/AnalysisFacade/GenerateMemberReportResponse")]
        System.IO.Stream GenerateMemberReport(System.IO.Stream pReportDescription);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AnalysisFacade/GenerateMemberReportAndResults", ReplyAction="http://tempuri.org/AnalysisFacade/GenerateMemberReportAndResultsResponse")]
        System.IO.Stream GenerateMemberReportAndResults(System.IO.Stream pReportDescription);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AnalysisFacade/GenerateOldMemberReport", ReplyAction="http://tempuri.org/AnalysisFacade/GenerateOldMemberReportResponse")]
        System.IO.Stream GenerateOldMemberReport(System.IO.Stream pReportDescription);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AnalysisFacade/GenerateMemberReportWithEngineering", ReplyAction="http://tempuri.org/AnalysisFacade/GenerateMemberReportWithEngineeringResponse")]
        System.IO.Stream GenerateMemberReportWithEngineering(System.IO.Stream pReportDescription);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AnalysisFacade/GenerateMemberReportXML", ReplyAction="http://tempuri.org/AnalysisFacade/GenerateMemberReportXMLResponse")]
        string GenerateMemberReportXML(string pReportDescriptionXML);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/AnalysisFacade/GetVersion", ReplyAction="http://tempuri.org/AnalysisFacade/GetVersionResponse")]
        int GetVersion();
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class AnalysisFacadeClient : System.ServiceModel.ClientBase<AnalysisFacade>, AnalysisFacade {
        public AnalysisFacadeClient() {
        }

        public AnalysisFacadeClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public AnalysisFacadeClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public AnalysisFacadeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public AnalysisFacadeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        public void SendToCalc(System.IO.Stream reportStream) {
            base.Channel.SendToCalc(reportStream);
        }

        public System.IO.Stream RunAnalysis(System.IO.Stream reportStream) {
            return base.Channel.RunAnalysis(reportStream);
        }

        public System.IO.Stream RunAnalysisWithReportParameters(System.IO.Stream reportStream) {
            return base.Channel.RunAnalysisWithReportParameters(reportStream);
        }

        public System.IO.Stream RunFloorAnalysis(System.IO.Stream reportStream) {
            return base.Channel.RunFloorAnalysis(reportStream);
        }

        public string RunAnalysisXML(string payloadInputXML) {
            return base.Channel.RunAnalysisXML(payloadInputXML);
        }

        public System.IO.Stream GenerateMemberReport(System.IO.Stream pReportDescription) {
            return base.Channel.GenerateMemberReport(pReportDescription);
        }

        public System.IO.Stream GenerateMemberReportAndResults(System.IO.Stream pReportDescription) {
            return base.Channel.GenerateMemberReportAndResults(pReportDescription);
        }

        public System.IO.Stream GenerateOldMemberReport(System.IO.Stream pReportDescription) {
            return base.Channel.GenerateOldMemberReport(pReportDescription);
        }

        public System.IO.Stream GenerateMemberReportWithEngineering(System.IO.Stream pReportDescription) {
            return base.Channel.GenerateMemberReportWithEngineering(pReportDescription);
        }

        public string GenerateMemberReportXML(string pReportDescriptionXML) {
            return base.Channel.GenerateMemberReportXML(pReportDescriptionXML);
        }

        public int GetVersion() {
            return base.Channel.GetVersion();
        }
    }
}
