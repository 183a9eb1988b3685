/*
 * Holds a flat set of result values, mostly floats, counts and text sections, each exposed as a
 * public get/set property over a private field with no validation or derived values. The
 * constructor calls Initialize, which resets every property to zero, false, an empty string or the
 * enum default and allocates a fresh fifty-entry label array, so a new instance never carries null
 * strings. The class has no copy or clone logic, so callers that share an instance share all of
 * its state, including the label array.
 */
using System;
using LormeNix.Defaults;
using LormeNix.Parts;

namespace LormeNix.Information
{
   /// <summary>
   /// Summary description for DataOutput.
   /// </summary>
   /// 
   [Serializable]
   public class DataOutput
   {
      #region	storage
      /// <summary>
      /// Backs Variable_nPrompts; Initialize resets it to zero like the other counters.
      /// </summary>
      private int _variable_nPrompts;
      private float _leftHeelToPeak;
      private float _rightHeelToPeak;
      private float _topMaxCSI;
      private float _botMaxCSI;
      private float _webMaxCSI;
      private float _maxSSI;
      private bool _isAttic;
      private float _roomCenter;
      private float _roomWidth;
      /// <summary>
      /// Backs RoomHeight, despite the shorter field name.
      /// </summary>
      private float _roomHeigh;
      private float _leftWallHeight;
      private float _rightWallHeight;
      private float _verticalDeflection;
      private float _verticalLLDeflection;
      private float _verticalTLDeflection;
      private float _horizontalDeflection;
      /// <summary>
      /// Each of these three location strings sits beside the deflection value of the same name;
      /// Initialize sets them to empty strings, not null.
      /// </summary>
      private string _locationVerticalLLDeflection;
      private string _locationVerticalTLDeflection;
      private string _locationHorizontalDeflection;
      private int _numberOfCornerJoints;
      private string _reactionSection;
      private string _reactionInfo;
      private string _platesSection;
      /// <summary>
      /// Backs AdditionalCostInfo; the field name keeps its own spelling.
      /// </summary>
      private string _addtionalCostInfo;
      private string _shapeDescription;
      private EndCutTypeEnum _manWebEndCutType;
      /// <summary>
      /// DetailLabels hands out and accepts this array reference as is, so a caller holding it sees
      /// later writes; Initialize swaps in a new array rather than clearing this one.
      /// </summary>
      private string[] _detailLabels;
      private int _lengthChanges;
      private int _lumberChanges;
      #endregion

      #region	accessor/mutator methods for member variables
      public int Variable_nPrompts
      {
         get { return _variable_nPrompts; }
         set { _variable_nPrompts = value; }
      }
      public float LeftHeelToPeak
      {
         get { return _leftHeelToPeak; }
         set { _leftHeelToPeak = value; }
      }
      public float RightHeelToPeak
      {
         get { return _rightHeelToPeak; }
         set { _rightHeelToPeak = value; }
      }
      public float TopMaxCSI
      {
         get { return _topMaxCSI; }
         set { _topMaxCSI = value; }
      }
      public float BotMaxCSI
      {
         get { return _botMaxCSI; }
         set { _botMaxCSI = value; }
      }
      public float WebMaxCSI
      {
         get { return _webMaxCSI; }
         set { _webMaxCSI = value; }
      }
      public float MaxSSI
      {
         get { return _maxSSI; }
         set { _maxSSI = value; }
      }
      public bool IsAttic
      {
         get { return _isAttic; }
         set { _isAttic = value; }
      }
      public float RoomCenter
      {
         get { return _roomCenter; }
         set { _roomCenter = value; }
      }
      public float RoomWidth
      {
         get { return _roomWidth; }
         set { _roomWidth = value; }
      }
      public float RoomHeight
      {
         get { return _roomHeigh; }
         set { _roomHeigh = value; }
      }
      public float LeftWallHeight
      {
         get { return _leftWallHeight; }
         set { _leftWallHeight = value; }
      }
      public float RightWallHeight
      {
         get { return _rightWallHeight; }
         set { _rightWallHeight = value; }
      }
      public float VerticalDeflection
      {
         get { return _verticalDeflection; }
         set { _verticalDeflection = value; }
      }
      public float VerticalLLDeflection
      {
         get { return _verticalLLDeflection; }
         set { _verticalLLDeflection = value; }
      }
      public float VerticalTLDeflection
      {
         get { return _verticalTLDeflection; }
         set { _verticalTLDeflection = value; }
      }
      public float HorizontalDeflection
      {
         get { return _horizontalDeflection; }
         set { _horizontalDeflection = value; }
      }
      public string LocationVerticalLLDeflection
      {
         get { return _locationVerticalLLDeflection; }
         set { _locationVerticalLLDeflection = value; }
      }
      public string LocationVerticalTLDeflection
      {
         get { return _locationVerticalTLDeflection; }
         set { _locationVerticalTLDeflection = value; }
      }
      public string LocationHorizontalDeflection
      {
         get { return _locationHorizontalDeflection; }
         set { _locationHorizontalDeflection = value; }
      }
      public int NumberOfCornerJoints
      {
         get { return _numberOfCornerJoints; }
         set { _numberOfCornerJoints = value; }
      }
      public string ReactionSection
      {
         get { return _reactionSection; }
         set { _reactionSection = value; }
      }
      public string ReactionInfo
      {
         get { return _reactionInfo; }
         set { _reactionInfo = value; }
      }
      public string PlatesSection
      {
         get { return _platesSection; }
         set { _platesSection = value; }
      }
      public string AdditionalCostInfo
      {
         get { return _addtionalCostInfo; }
         set { _addtionalCostInfo = value; }
      }
      public string ShapeDescription
      {
         get { return _shapeDescription; }
         set { _shapeDescription = value; }
      }
      public EndCutTypeEnum ManWebEndCutType
      {
         get { return _manWebEndCutType; }
         set { _manWebEndCutType = value; }
      }
      public string[] DetailLabels
      {
         get { return _detailLabels; }
         set { _detailLabels = value; }
      }
      public int LengthChanges
      {
         get { return _lengthChanges; }
         set { _lengthChanges = value; }
      }
      public int LumberChanges
      {
         get { return _lumberChanges; }
         set { _lumberChanges = value; }
      }
      #endregion //accessor/mutator methods for member variables

      // Construction / Destruction
      public DataOutput()
      {
         // Initialize is virtual, so an override in a derived class runs here before that derived
         // constructor's body has executed.
         Initialize();
      }

      #region	implementation
      /// <summary>
      /// Initializes the <see cref="DataOutput"/> instace.
      /// </summary>
      public virtual void Initialize()
      {
         // Every field is assigned in this one place, so a field added to the class must also be
         // reset here for Initialize to remain a full reset.
         LeftHeelToPeak = 0;
         RightHeelToPeak = 0;
         TopMaxCSI = 0;
         BotMaxCSI = 0;
         WebMaxCSI = 0;
         MaxSSI = 0;
         IsAttic = false;
         RoomCenter = 0;
         RoomWidth = 0;
         RoomHeight = 0;
         LeftWallHeight = 0;
         RightWallHeight = 0;
         VerticalDeflection = 0;
         VerticalLLDeflection = 0;
         VerticalTLDeflection = 0;
         HorizontalDeflection = 0;
         // Empty strings rather than null, so the text properties can be read without null checks
         // after construction or reset.
         LocationVerticalLLDeflection = "";
         LocationVerticalTLDeflection = "";
         LocationHorizontalDeflection = "";
         NumberOfCornerJoints = 0;
         ReactionSection = "";
         ReactionInfo = "";
         PlatesSection = "";
         AdditionalCostInfo = "";
         ShapeDescription = "";
         // default(EndCutTypeEnum) is the enum value zero, whether or not a named member has that
         // value.
         ManWebEndCutType = default(EndCutTypeEnum);
         // The order of these resets does not matter, since each setter only stores its value.
         Variable_nPrompts = 0;
         // Fifty slots, all null until assigned; indexes outside 0 to 49 throw
         // IndexOutOfRangeException unless a caller replaces the array through DetailLabels.
         DetailLabels = new string[50];
         LengthChanges = 0;
         LumberChanges = 0;
      }
      #endregion //implementation
   }
}
