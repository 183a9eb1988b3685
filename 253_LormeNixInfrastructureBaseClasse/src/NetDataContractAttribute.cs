/*
 * Marks a service contract so that WCF serializes its operations with NetDataContractSerializer
 * instead of the default DataContractSerializer. When WCF applies contract behaviors on the client
 * or dispatch side, each operation's DataContractSerializerOperationBehavior is replaced with a
 * nested subclass. That subclass's factory methods all return a NetDataContractSerializer carrying
 * a surrogate selector from SqlTypeSurrogateSelectorFactory.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using LormeNix.Infrastructure.Common;

namespace LormeNix.Infrastructure.BaseClasses
{
  /// <summary>
  /// Applying it to an interface or class lets WCF pick it up as a contract behavior, and
  /// AllowMultiple false keeps one instance per contract.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true, AllowMultiple = false)]
  public sealed class NetDataContractAttribute : Attribute, IContractBehavior
  {
    #region -- Public methods --

    /// <summary>
    /// No binding parameters are needed because the serializer swap happens entirely in the two
    /// Apply methods.
    /// </summary>
    public void AddBindingParameters(ContractDescription contractDescription, ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

    /// <summary>
    /// Runs on the proxy side so that a client using this contract reads and writes the same format
    /// as a service host using it.
    /// </summary>
    public void ApplyClientBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.ClientRuntime clientRuntime)
    {
      foreach (var description in contractDescription.Operations)
      {
        ReplaceDataContractSerializerOperationBehavior(description);
      }
    }

    public void ApplyDispatchBehavior(ContractDescription contractDescription, ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.DispatchRuntime dispatchRuntime)
    {
      foreach (var description in contractDescription.Operations)
      {
        ReplaceDataContractSerializerOperationBehavior(description);
      }
    }

    public void Validate(ContractDescription contractDescription, ServiceEndpoint endpoint) { }

    #endregion

    #region -- Private static methods --

    /// <summary>
    /// Operations without a DataContractSerializerOperationBehavior, such as ones set up for
    /// XmlSerializer, are left unchanged. The replacement is built from the same
    /// OperationDescription, so the base class still has that operation's metadata.
    /// </summary>
    private static void ReplaceDataContractSerializerOperationBehavior(OperationDescription description)
    {
      var serializerBehavior = description.Behaviors.Find<DataContractSerializerOperationBehavior>();
      if (serializerBehavior != null)
      {
        description.Behaviors.Remove(serializerBehavior);
        description.Behaviors.Add(new NetDataContractSerializerOperationBehavior(description));
      }
    }

    #endregion

    #region -- Private class definitions --

    private class NetDataContractSerializerOperationBehavior : DataContractSerializerOperationBehavior
    {
      public NetDataContractSerializerOperationBehavior(OperationDescription description) : base(description) { }

      /// <summary>
      /// Both overloads ignore the requested type, root name, namespace and known types, because
      /// NetDataContractSerializer writes CLR type information into the stream itself.
      /// </summary>
      public override XmlObjectSerializer CreateSerializer(Type type, string name, string nameSpace, System.Collections.Generic.IList<Type> knownTypes) { return CreateSerializer(); }
      public override XmlObjectSerializer CreateSerializer(Type type, System.Xml.XmlDictionaryString name, System.Xml.XmlDictionaryString nameSpace, System.Collections.Generic.IList<Type> knownTypes) { return CreateSerializer(); }

      /// <summary>
      /// Each call builds a new serializer with its own surrogate selector taken from the factory.
      /// </summary>
      private XmlObjectSerializer CreateSerializer() { return new NetDataContractSerializer { SurrogateSelector = SqlTypeSurrogateSelectorFactory.CreateSqlTypeSurrogateSelector() }; }
    }

    #endregion
  }
}
