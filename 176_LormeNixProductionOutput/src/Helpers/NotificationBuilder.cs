using System;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.Helpers {
  #region Enumeration: NotificationType
  
  /// <category>EvsaDex</category>
  /// <summary>
  /// Specifies the type of notification.
  /// </summary>
  public enum NotificationType {
    /// <category>Notification</category>
    /// <summary>
    /// Warning
    /// </summary>
    Warning,
    
    /// <category>Notification</category>
    /// <summary>
    /// Error
    /// </summary>
    Error
  }
  
  #endregion
  
  #region Class: NotificationItem

  /// <category>Notification</category>
  /// <exclude/>
  /// <summary>
  /// Represents the build component for the metadata for the key information about the notification. 
  /// </summary>
  /// <id value="0"/>
  [Serializable()]
  public class NotificationItem {
    #region Fields
    
    /// <summary>
    /// Backing fields for the public properties; they carry no validation, so null or empty strings
    /// are stored as given and callers must handle them when reporting.
    /// </summary>
    private NotificationType _notificationType;
    private string _messageTitle;
    private string _memberType;
    private string _note;
    private string _message;

    #endregion

    #region Constructors

    /// <category>Constructor</category>
    /// <id value="-1"/>
    public NotificationItem() {
    }

    /// <category>Constructor</category>
    /// <summary>
    /// Initializes a new instance of the NotificationItem class with the specified argument.
    /// </summary>
    /// <param name="notificationType">Specifies the notification type.</param>
    /// <param name="messageTitle">Specifies the notification message title.</param>
    /// <param name="memberType">Specifies the notification member type.</param> 
    /// <param name="note">Specifies the notification note.</param> 
    /// <param name="message">Specifies the notification message.</param>
    public NotificationItem(NotificationType notificationType, string messageTitle, string memberType, string note, string message) {
      // Arguments are stored without checks or trimming; the enum value is also not range-checked,
      // so a cast integer outside Warning and Error is kept as is.
      _notificationType = notificationType;
      _messageTitle = messageTitle;
      _memberType = memberType;
      _note = note;
      _message = message;
    }

    #endregion
    
    #region Properties

    /// <category>Getter</category>
    /// <summary>
    /// Gets or sets the notification Type.
    /// </summary>
    /// <example>Error</example>
    /// <example>Warning</example>
    /// <value>NotificationType value.</value>
    public NotificationType NotificationType {
      // Defaults to Warning when built with the parameterless constructor, because Warning is the
      // first enum member and has the value zero.
      get { return _notificationType; }
      set { _notificationType = value; }
    }
    
    /// <category>Getter</category>
    /// <summary>
    /// Gets or sets the notification message title.
    /// </summary>
    /// <value>String value.</value>
    public string MessageTitle {
      // Every string property starts as null after the parameterless constructor until it is
      // assigned.
      get { return _messageTitle; }
      set { _messageTitle = value; }
    }
    
    /// <category>Getter</category>
    /// <summary>
    /// Gets or sets the notification member type.
    /// </summary>
    /// <value>String value.</value>
    public string MemberType {
      get { return _memberType; }
      set { _memberType = value; }
    }
    
    /// <category>Getter</category>
    /// <summary>
    /// Gets or sets the notification note.
    /// </summary>
    /// <value>String value.</value>
    public string Note {
      get { return _note; }
      set { _note = value; }
    }
    
    /// <category>Getter</category>
    /// <summary>
    /// Gets or sets the notification message.
    /// </summary>
    /// <value>String value.</value>
    public string Message {
      // Public read-write properties plus the parameterless constructor let XmlSerializer rebuild
      // an instance; renaming a property changes the serialized element name.
      get { return _message; }
      set { _message = value; }
    }
    
    #endregion
  }
  
  #endregion
}
