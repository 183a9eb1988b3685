using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;


namespace Daldaren.UI
{
	class DebugConsole : Form
	{
		#region Enums

		/// <summary>
		/// Internal reserved commands 
		/// </summary>
		private enum ConsoleCommands
		{
			/// <summary>
			/// NONE is slot 0 and is never a real command, so every loop over allCommands starts at
			/// index 1 to skip it.
			/// </summary>
			NONE = 0,

			CLS,
			INC,
			DEC,
			SET,
			GET,
			LIST,
			HELP,
			INFO,
			EXIT
		};

		#endregion


		#region Construction

		/// <summary>
		/// Binds the console to one source object. Its parameters and custom commands are read once
		/// here, so anything the object adds later is not seen until a new console is built.
		/// </summary>
		public DebugConsole(IDebugConsoleObject sourceObject)
		{
			if (sourceObject == null)
			{
				throw new ArgumentNullException("sourceObject", "Must specify a valid IDebugConsoleObject source object.");
			}

			this.sourceObject = sourceObject;

			// Display intital info to user
			string sourceObjectName = sourceObject.GetType().Name;
			string initialDisplayInfo = sourceObject.GetInitialDisplayInformation();
			string initialText = string.Format("{0}...\n{1}\n{2}", sourceObjectName, initialDisplayInfo, Prompt);

			// Generate list of all internal commands
			allCommands = (ConsoleCommands [])Enum.GetValues(typeof (ConsoleCommands));

			// Add initial prompt to history ( allows user to tab on first entry )
			commandHistory.Add(Prompt);

			InitializeCustomCommands();
			InitializeParameters();


			// Defaults 
			Size = new Size(500, 200);
			MinimumSize = new Size(200, 100);

			// Set Title of debugger with name of source object
			Text = "Debug Console - " + sourceObjectName;

			// Move window to lower left corner
			StartPosition = FormStartPosition.Manual;
			// Places the window offsetFromCorner pixels from the left edge and from the bottom of
			// the primary screen's working area. It uses the current Height, so it must come after
			// Size is set.
			Location = new Point(offsetFromCorner, Screen.PrimaryScreen.WorkingArea.Bottom - Height - offsetFromCorner);

			// When the source is a Form it becomes the owner, which keeps the console above that
			// form and closes it along with the form.
			if (this.sourceObject is Form)
			{
				Form sourceForm = (Form) this.sourceObject;

				Owner = sourceForm;
			}

			ShowInTaskbar = false;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;


			// Use textbox for low overhead since this just required text output/input
			// Could use real control later to get colors or other features
			textArea = new TextBox();
			textArea.Multiline	= true;
			textArea.ScrollBars	= ScrollBars.Vertical;
			textArea.Size		= ClientSize;

			// Resize according to window size
			textArea.Anchor =
			        AnchorStyles.Top | AnchorStyles.Bottom |
			        AnchorStyles.Left | AnchorStyles.Right;

			// Custom Colors
			textArea.BackColor	= Color.Black;
			textArea.ForeColor	= Color.White;
			textArea.Font		= new Font("Courier New", 10);

			// Load up initial prompt
			textArea.Lines		= initialText.Split('\n');

			// Move caret to end of text
			textArea.Select(textArea.TextLength, 0);

			// Register Handlers
			textArea.KeyDown		+= new KeyEventHandler(ProcessCommand);
			// TextChanged re-adds the prompt whenever the last line is empty, so the user always
			// has an input line after pressing Return or after a clear.
			textArea.TextChanged	+= new EventHandler(TextChangedHandler);

			// Attach to window
			Controls.Add(textArea);
		}

		#endregion


		#region Main

		/// <summary>
		/// Drops any command without a name and then sorts the rest, so LIST and tab completion
		/// show them in order.
		/// </summary>
		private void InitializeCustomCommands()
		{
			// Generate list of custom data
			customCommands = new List<ConsoleCommandInfo>();
			ConsoleCommandInfo[] commands = sourceObject.GetCommands();
			if (commands != null && commands.Length > 0)
			{
				foreach (ConsoleCommandInfo info in commands)
				{
					// Must have valid name
					if (!string.IsNullOrEmpty(info.Name))
					{
						customCommands.Add(info);
					}
				}
			}

			// Make sure they're alphabetical  
			customCommands.Sort();
		}

		/// <summary>
		/// Each entry must be "NAME|VARIABLENAME", where NAME is what the user types and
		/// VARIABLENAME is the field or property on the source object. Entries without exactly one
		/// pipe are skipped. A repeated NAME makes Hashtable.Add throw.
		/// </summary>
		private void InitializeParameters()
		{
			parameters = new Hashtable();

			// Find all parameters bindings
			string[] parameterNameList = sourceObject.GetParameters();
			if (parameterNameList != null && parameterNameList.Length > 0)
			{
				// Populate parameter list with strings separated by pipes --- NAME|VARIABLENAME
				foreach (string name in parameterNameList)
				{
					string[] nameData = name.Split('|');
					if (nameData.Length == 2)
					{
						parameters.Add(nameData[0], nameData[1]);
					}
				}
			}

			// Gather parameter keys and sort for tabbing
			sortedParams = new ArrayList();
			foreach (string key in parameters.Keys)
			{
				// Keys hold only NAME, so the split simply returns the key. Lookups lower-case the
				// user's word, so only lower-case NAMEs can be reached.
				sortedParams.Add(key.Split('|')[0]);	// Only add name
			}
			sortedParams.Sort();
		}

		#endregion


		#region Input/Output

		/// <summary>
		/// Key handler for the textbox. Only the last line is treated as input, and it always
		/// begins with Prompt.
		/// </summary>
		private void ProcessCommand(object sender, KeyEventArgs e)
		{
			// Arrow down
			if (e.KeyCode == Keys.Down || (e.Control && e.KeyCode == Keys.N))
			{
				if (commandHistory.Count > 0)
				{
					// commandHistoryIndex starts at -1, so the first Down shows entry 0, which is
					// the bare prompt. Both directions wrap around the ends of the list.
					commandHistoryIndex++;
					if (commandHistoryIndex >= commandHistory.Count)
					{
						commandHistoryIndex = 0;
					}

					CurrentLine = commandHistory[commandHistoryIndex].ToString();
				}

				e.Handled = true;
			}
				// Arrow up
			else if (e.KeyCode == Keys.Up || (e.Control && e.KeyCode == Keys.P))
			{
				if (commandHistory.Count > 0)
				{
					commandHistoryIndex--;
					if (commandHistoryIndex < 0)
					{
						commandHistoryIndex = commandHistory.Count - 1;
					}

					CurrentLine = commandHistory[commandHistoryIndex].ToString();
				}

				e.Handled = true;
			}
				// Enter new command via return key
			else if (e.KeyCode == Keys.Return)
			{
				bool isCommand = false;
				bool isProcessed = false;
				ConsoleCommandInfo customCommandInfo = null;

				// Get the current line of full text
				string fullLine = CurrentLine;
				if (fullLine.Length > Prompt.Length)
				{
					// Get the command text without prompt
					string commandText = fullLine.Substring(Prompt.Length, fullLine.Length - Prompt.Length);
					if (commandText.Length > 0)
					{
						// Separate command from its arguments
						string args;
						// The name comes back upper-cased to match the enum names. Custom commands
						// are compared without regard to case.
						string commandName = GetCommandName(commandText, out args);

						// Evaluate for internal command first
						for (int i = 1; i < allCommands.Length; i++)
						{
							if (commandName == allCommands[i].ToString())
							{
								isCommand = true;
								isProcessed = CommandExecute(allCommands[i], args);
								break;
							}
						}

						// Evaluate for custom object command
						foreach (ConsoleCommandInfo i in customCommands)
						{
							if (string.Compare(commandName, i.Name, true) == 0)
							{
								isCommand = true;
								customCommandInfo = i;

								// Parse out arguments
								ConsoleCommandArgument[] commandArgs = ParseCommandArguments(args);

								// Pass command to source object and find out if it was processed
								try
								{
									// If the handler throws, isProcessed stays false, so the
									// command's usage text is printed after the error message.
									isProcessed = sourceObject.CommandExecuted(i, commandArgs);
								}
								catch (Exception ex)
								{
									textArea.AppendText("\r\nError occurred processing command.\r\n");
									textArea.AppendText(ex.Message);
								}

								break;
							}
						}
					}
				}

				// Give information regarding unprocessed command
				if (!isCommand && fullLine.Length > Prompt.Length)
				{
					textArea.AppendText("\r\nSorry, unknown command.");
				}
				else if (customCommandInfo != null && !isProcessed)
				{
					textArea.AppendText("\r\n" + customCommandInfo.ToString());
				}
				else if (isCommand && !isProcessed)
				{
					textArea.AppendText("\r\nWhat?.");
				}
				else
				{
					commandHistory.Add(fullLine);
					commandHistoryIndex = 0;
				}
			}
				// Check tab complete
			else if (e.KeyCode == Keys.Tab)
			{
				string commandline = CurrentLine;
				if (commandline.Length > Prompt.Length)
				{
					// Get the command text without prompt
					string commandText = commandline.Substring(Prompt.Length, commandline.Length - Prompt.Length);
					if (commandText.Length > 0)
					{
						// Split into words (note: does not handle quoted words)
						string[] words = commandText.Split(' ');
						int wordPos = words.Length - 1;
						string word = words[wordPos].Trim().ToLower();

						// Start searching and compiling potential full commnads that start with word
						ArrayList possibleCommands = new ArrayList();
						foreach (string param in sortedParams)
						{
							if (param.StartsWith(word))
							{
								possibleCommands.Add(param);
							}
						}
						foreach (ConsoleCommandInfo command in customCommands)
						{
							if (command.Name.ToLower().StartsWith(word))
							{
								possibleCommands.Add(command.Name);
							}
						}
						for (int i = 1; i < allCommands.Length; i++)
						{
							string text = allCommands[i].ToString().ToLower();
							if (text.StartsWith(word))
							{
								possibleCommands.Add(text);
							}
						}
						possibleCommands.Sort();

						// If we have 1 command to complete, then let the user 
						// just add the rest of the comand to the input line
						// and tack a space on the end (prep for next word).
						if (possibleCommands.Count == 1)
						{
							words[wordPos] = possibleCommands[0].ToString();
							commandline = Prompt + string.Join(" ", words);
							CurrentLine = commandline + " ";
						}
						else if (possibleCommands.Count > 1)
						{
							// Create string that is common for all the matches
							// E.g "he", "help", "height" would put out "he"
							string commonCommand = string.Empty;
							for (int i = 0; i < possibleCommands.Count; i++)
							{
								string command = possibleCommands[i].ToString();

								if (i == 0)
								{
									commonCommand = command;
								}
								else
								{
									int commonCount = 0;
									while (commonCount < commonCommand.Length && commonCount < command.Length)
									{
										if (char.ToLower(commonCommand[commonCount]) != char.ToLower(command[commonCount]))
										{
											break;
										}
										commonCount++;
									}
									// Worked example: "help" and "height" share "he". The prefix
									// uses the letters of the current match, compared without
									// regard to case.
									commonCommand = command.Substring(0, commonCount);
								}

								// WRAP
								if ((i % 2) == 0)
								{
									textArea.AppendText("\r\n   ");
								}
								else
								{
									textArea.AppendText("\t");
								}

								textArea.AppendText(command);
							}

							words[wordPos] = commonCommand;
							commandline = Prompt + string.Join(" ", words);
							textArea.AppendText("\r\n" + commandline);
						}
					}
				}

				e.Handled = true;
			}
				// Home (move to beginning of input)
			else if (e.KeyCode == Keys.Home || (e.Control && e.KeyCode == Keys.A))
			{
				// Moves the caret to just after the prompt on the last line, not to the start of
				// the line.
				textArea.Select(textArea.TextLength - CurrentLine.Length + Prompt.Length, 0);
				e.Handled = true;
			}
				// End (move to end of input)
			else if (e.KeyCode == Keys.End || (e.Control && e.KeyCode == Keys.E))
			{
				textArea.Select(textArea.TextLength, 0);
				e.Handled = true;
			}
		}

		/// <summary>
		/// WndProc processes messages, but when it comes to the windows itself it can't
		/// handle some of our special key checks -- so this overrides checking for special keys.
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool ret = false;

			// Check for Keys that the textarea can't handle
			// Intercepting 'Tab' and passing it to the processKeyDown function
			// so that it can be used to cycle through the options
			if (keyData == Keys.Tab)
			{
				KeyEventArgs e = new KeyEventArgs(keyData);
				ProcessCommand(this.textArea, e);
				ret = e.Handled;
			}
				// Move caret to end of textbox and continue on with this control's processing
			else if (keyData == Keys.Return)
			{
				textArea.Select(textArea.TextLength, 0);
			}
				// Keep caret on last line - Check Left or Backspace
			else if ((keyData & Keys.KeyCode) == Keys.Back || (keyData & Keys.KeyCode) == Keys.Left)
			{
				// Blocks Backspace or Left when the caret is at or before the start of input.
				// Example: text length 100, last line " > ab" (5 chars), prompt 3 chars: input
				// starts at 98, so a caret at 98 cannot move back into the prompt.
				if (textArea.Text.Length - CurrentLine.Length + Prompt.Length >= textArea.SelectionStart)
				{
					ret = true;
				}
			}
				// Keep caret on last line - Check delete or Right 
			else if ((keyData & Keys.KeyCode) == Keys.Delete || (keyData & Keys.KeyCode) == Keys.Right)
			{
				// Delete and Right are blocked only when the caret is strictly before the start of
				// input, which is one position earlier than the Backspace limit.
				if (textArea.Text.Length - CurrentLine.Length + Prompt.Length - 1 >= textArea.SelectionStart)
				{
					ret = true;
				}
			}


			// Check to see if we already calculated that keychecker returns
			if (ret == false)
			{
				ret = base.ProcessCmdKey(ref msg, keyData);
			}

			return ret;
		}

		#endregion


		#region Utility

		/// <summary>
		/// The property represents the index of the last line of the textarea.
		/// </summary>
		int CurrentLineIndex
		{
			get
			{
				return textArea.Lines.Length - 1;
			}
		}

		/// <summary>
		/// The property represents what text is occurring on the last
		/// line of the textarea.  To edit on previous lines would make things confusing.
		/// </summary>
		string CurrentLine
		{
			get 
			{ 
				return textArea.Lines[CurrentLineIndex]; 
			}
			// Replaces the whole last line. The flag stops TextChangedHandler from appending a
			// prompt while the line is briefly empty.
			set
			{
				int lineLength = textArea.Lines[CurrentLineIndex].Length;
				textArea.Select(textArea.TextLength - lineLength, lineLength);
				textChangeInProgress = true;
				textArea.SelectedText = value;
				textChangeInProgress = false;
				textArea.Select(textArea.TextLength, 0);
			}
		}

		/// <summary>
		/// Make sure that after the update there is always at least 1 new line with the one initial prompt
		/// </summary>
		private void TextChangedHandler(object sender, EventArgs e)
		{
			if (textChangeInProgress)
			{
				return;
			}

			// An empty box or an empty last line means a fresh line is needed, so the prompt is
			// added.
			if (textArea.Text == string.Empty || textArea.Lines[textArea.Lines.Length - 1] == string.Empty)
			{
				textArea.AppendText(Prompt);
			}
		}

		/// <summary>
		/// Does a check to see if first word is one of our set comands
		/// </summary>
		/// <param name="command"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		private bool CommandExecute(ConsoleCommands command, string args)
		{
			bool isProcessed = false;		// Used for special return cases

			// Note: we return false because we are trying to determine if the
			//		 command was processed or not - the internals only process
			//		 internals.

			switch (command)
			{
				// Clear screen
				case ConsoleCommands.CLS:
					// The flag keeps the prompt from being added during the clear. The newline
					// from Return then brings the prompt back.
					textChangeInProgress = true;
					textArea.Clear();
					textChangeInProgress = false;
					isProcessed = true;
					break;

				// Change a value of parameter by increments of 1 (bool toggles)
				case ConsoleCommands.INC:
				case ConsoleCommands.DEC:
					string keyName = GetParameterKeyName(args);
					if (keyName != null)
					{
						Type type;
						object varValue = GetParameterValue(keyName, out type);
						object parseValue = GetArgumentValue(args, type);
						if (parseValue == null)
						{
							// If(we're not given a specific value to inc/dec we default to
							//   an increment of 1.0, but if they tell us what value to use
							//   we will do just fine
							parseValue = 1.0f;
						}

						if (varValue != null)
						{
							try
							{
								if (type.IsPrimitive)
								{
									if (type == typeof(System.Int32))
									{
										parseValue = (command == ConsoleCommands.INC)
														? (int)varValue + Convert.ToInt32(parseValue)
														: (int)varValue - Convert.ToInt32(parseValue);
									}
									else if (type == typeof(System.Single))
									{
										parseValue = (command == ConsoleCommands.INC)
														? (float)varValue + (float)parseValue
														: (float)varValue - (float)parseValue;
									}
									else if (type == typeof(System.Double))
									{
										parseValue = (command == ConsoleCommands.INC)
														? (double)varValue + Convert.ToDouble(parseValue)
														: (double)varValue - Convert.ToDouble(parseValue);
									}
									else if (type == typeof(System.Boolean))
									{
										// A bool always toggles, whatever amount is given.
										parseValue = !(bool)varValue;
									}
								}
								else if (type.IsEnum)
								{
									string[] names = Enum.GetNames(type);
									int enumIndex = 0;
									for (int i = 0; i < names.Length; i++)
									{
										if (varValue.ToString() == names[i])
										{
											enumIndex = i;
											break;
										}
									}
									// Enum stepping goes by position in declaration order. Going
									// past either end jumps to the other end rather than wrapping
									// by the overshoot. Example: three names, index 2, INC 1 gives
									// 3, which becomes 0. Index 0, DEC 2 gives -2, which becomes
									// 2.
									enumIndex = (command == ConsoleCommands.INC)
													? enumIndex + Convert.ToInt32(parseValue)
													: enumIndex - Convert.ToInt32(parseValue);
									if (enumIndex < 0)
									{
										enumIndex = names.Length - 1;
									}
									else
									if (enumIndex >= names.Length)
									{
										enumIndex = 0;
									}
									parseValue = Enum.GetValues(type).GetValue(enumIndex);
								}

								isProcessed = SetParameterValue(keyName, parseValue);
							}
							catch (Exception)
							{
								textArea.AppendText(string.Format("\r\n Invalid increment of {0} for {1}.", parseValue, keyName.Split('|')[0]));
							}
						}
					}
					break;

				case ConsoleCommands.SET:
					string keyNameSet = GetParameterKeyName(args);
					if (keyNameSet != null)
					{
						Type type;
						// Used only to learn the member's type. A member that is not primitive or
						// an enum leaves type null, and the set then does nothing.
						GetParameterValue(keyNameSet, out type);
						object parseValue = GetArgumentValue(args, type);
						if (parseValue != null)
						{
							isProcessed = SetParameterValue(keyNameSet, parseValue);
						}
					}
					break;

				case ConsoleCommands.GET:
					string keyNameGet = GetParameterKeyName(args);
					if (keyNameGet != null)
					{
						object parameterValue = GetParameterValue(keyNameGet);
						if (parameterValue != null)
						{
							textArea.AppendText(string.Format("\r\n {0} = {1}", keyNameGet.Split('|')[0], parameterValue));
							isProcessed = true;
						}
					}
					break;

				case ConsoleCommands.LIST:
					// Let user know about custom commands
					textArea.AppendText("\r\nAvailable custom commands:");
					foreach (ConsoleCommandInfo i in customCommands)
					{
						textArea.AppendText("\r\n   ");
						textArea.AppendText(i.Name);
					}

					// Let user know about parameters
					textArea.AppendText("\r\nAvailable parameters:");
					foreach (string param in sortedParams)
					{
						textArea.AppendText("\r\n   ");
						textArea.AppendText(param);
					}

					isProcessed = true;
					break;

				case ConsoleCommands.HELP:
					textArea.AppendText("\r\nAvailable commands:");
					for (int i = 1; i < allCommands.Length; i++)
					{
						if ((i % 2) != 0)
						{
							textArea.AppendText("\r\n   ");
						}
						else
						{
							textArea.AppendText("   \t");
						}
						textArea.AppendText(allCommands[i].ToString().ToLower());
					}
					isProcessed = true;
					break;

				// Display name and initial display information
				case ConsoleCommands.INFO:
					string sourceObjectName = sourceObject.GetType().Name;
					string initialDisplayInfo = sourceObject.GetInitialDisplayInformation();
					string initialText = string.Format("{0}...\n{1}", sourceObjectName, initialDisplayInfo);

					textArea.AppendText("\r\nDisplay Information:");
					string[] initialLinesText = initialText.Split('\n');
					for (int i = 0; i < initialLinesText.Length; i++)
					{
						textArea.AppendText("\r\n" + initialLinesText[i]);
					}
					isProcessed = true;
					break;
				// The window is closed before the source object is told about it.
				case ConsoleCommands.EXIT:
					Close();
					sourceObject.ConsoleClosed();
					isProcessed = true;
					break;
				default:
					break;
			}

			return isProcessed;
		}

		/// <summary>
		/// Parse out command string
		/// </summary>
		/// <param name="commandLine"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		private string GetCommandName(string commandLine, out string args)
		{
			// After Trim, the first space splits the name from the arguments. The arguments keep
			// any inner spacing.
			string commandName = commandLine.Trim();
			int firstSpacePos = commandName.IndexOf(' ');

			// Is there a space?
			if (firstSpacePos > 0)	
			{
				// Seperate command from arguments
				args = commandName.Substring(firstSpacePos + 1, commandName.Length - firstSpacePos - 1);
				commandName = commandName.Substring(0, firstSpacePos);
			}
			else
			{
				args = string.Empty;
			}

			return commandName.ToUpper();
		}

		/// <summary>
		/// This returns the first arg that contains a variable that we are concerned with
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private string GetParameterName(string args)
		{
			string firstArg = null;

			// Break up args
			string[] splitBySpaces = args.Split(' ');

			// First fragment of args is our variable name - take it lower case for insensitivity 
			foreach (string arg in splitBySpaces)
			{
				foreach (DictionaryEntry user in parameters)
				{
					if ((((string) user.Key).Split('|')[0]) == arg.Trim().ToLower())
					{
						firstArg = arg;
						break;
					}
				}

				if (firstArg != null)
				{
					break;
				}
			}

			return firstArg;
		}


		/// <summary>
		/// Parse out arguments 'set bool 1' into a keyname and value pair
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private string GetParameterKeyName(string args)
		{
			string parameterName = GetParameterName(args);
			if (parameterName != null)
			{
				foreach (string user in parameters.Keys)
				{
					if ((user).Split('|')[0] == parameterName.Trim().ToLower())
					{
						return user;
					}
				}
			}

			return null;
		}

		private object GetParameterValue(string parameterKeyName)
		{
			Type type;
			return GetParameterValue(parameterKeyName, out type);
		}

		/// <summary>
		/// Use reflection to grab value (only looks for field and properties in the subobject.
		/// </summary>
		/// <param name="parameterKeyName"></param>
		/// <returns></returns>
		private object GetParameterValue(string parameterKeyName, out Type type)
		{
			string parameterValue = parameters[parameterKeyName].ToString();
			type = null;

			// Check Fields
			FieldInfo[] fields = sourceObject.GetType().GetFields(bindingFlags);
			foreach (FieldInfo i in fields)
			{
				if (i.Name == parameterValue)
				{
					object resultValue = null;
					try
					{
						resultValue = i.GetValue(sourceObject);
					}
					catch (Exception)
					{
					}

					if (resultValue != null)
					{
						Type resultType = resultValue.GetType();
						if (resultType.IsPrimitive || resultType.IsEnum)
						{
							type = resultType;
							return resultValue;
						}
						return resultValue.ToString();
					}						
				}
			}

			// Then Properties
			PropertyInfo[] properties = sourceObject.GetType().GetProperties(bindingFlags);
			foreach (PropertyInfo i in properties)
			{
				if (i.Name == parameterValue)
				{
					object resultValue = null;
					try
					{
						resultValue = i.GetValue(sourceObject, null);
					}
					catch (Exception)
					{
					}


					if (resultValue != null)
					{
						Type resultType = resultValue.GetType();
						if (resultType.IsPrimitive || resultType.IsEnum)
						{
							type = resultType;
							return resultValue;
						}
						return resultValue.ToString();
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Get value of argument (To be used in seriously conjunction with GetParemeterValue())
		/// because it uses the type returned by it as a basis for reading data.
		/// </summary>
		/// <param name="args"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		private object GetArgumentValue(string args, Type type)
		{
			try
			{
				string[] argsBreakdown = args.Split(' ');

				foreach (string i in argsBreakdown)
				{
					// Skip empty arguments and the parameter name itself
					if (i != string.Empty && i != GetParameterName(args))
					{
						// Skip arguments with a dash inside them (a leading minus sign is allowed)
						if (i.IndexOf('-') < 1)
						{
							if (type.IsPrimitive)
							{
								if (type == typeof(Int32))
								{
									return Int32.Parse(i);
								}
								else if (type == typeof(Single))
								{
									return Single.Parse(i);
								}
								else if (type == typeof(Double))
								{
									return Double.Parse(i);
								}
								else if (type == typeof(Boolean))
								{
									return Boolean.Parse(i);
								}
							}
							else if (type.IsEnum)
							{
								return Enum.Parse(type, i, true);
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}

			return null;
		}

		/// <summary>
		/// Get field value for given variable and full type name and set to new value
		/// </summary>
		/// <param name="parameterKeyName">Key of the parameter whose bound field or property is set</param>
		/// <param name="parameterValue">Object to set the field/variable to</param>
		/// <returns></returns>
		private bool SetParameterValue(string parameterKeyName, object parameterValue)
		{
			string parameterName = parameters[parameterKeyName].ToString();

			// Check Fields
			FieldInfo[] fields = sourceObject.GetType().GetFields(bindingFlags);
			foreach (FieldInfo i in fields)
			{
				if (i.Name == parameterName)
				{
					bool isSuccess = false;
					try
					{
						i.SetValue(sourceObject, parameterValue);
						isSuccess = true;
					}
					catch (Exception)
					{
					}

					return isSuccess;
				}
			}

			// Then Properties
			PropertyInfo[] properties = sourceObject.GetType().GetProperties(bindingFlags);
			foreach (PropertyInfo i in properties)
			{
				if (i.Name == parameterName)
				{
					bool isSuccess = false;
					try
					{
						i.SetValue(sourceObject, parameterValue, null);
						isSuccess = true;
					}
					catch (Exception)
					{
					}

					return isSuccess;
				}
			}

			// Failed
			return false;
		}

		#region Custom Command Parsing

		static readonly char [] ArgNameSymbols = { '-', '/' };

		private bool IsArgNameSymbol(char c)
		{
			for (int i = 0; i < ArgNameSymbols.Length; i++)
			{
				if (c == ArgNameSymbols[i])
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Turns "-size 10 -mode fast" into size=[10] and mode=[fast]. Text before the first symbol
		/// is ignored. A symbol counts only when a letter follows it, so in "-5" the dash is
		/// skipped and 5 is read as positive. Other characters are skipped.
		/// </summary>
		private ConsoleCommandArgument[] ParseCommandArguments(string argumentString)
		{
			List<ConsoleCommandArgument>	argList = new List<ConsoleCommandArgument>();
			CharacterSequence				sequence = new CharacterSequence(argumentString);
			string							argName = null;
			List<object>					argValues = new List<object>();
			CommandArgParseState			state = CommandArgParseState.SeekSymbol;

			while (!sequence.IsEndOfSequence)
			{
				int prevPos = sequence.Position;

				switch (state)
				{
					case CommandArgParseState.ReadArgName:
						argName = sequence.ReadWord();
						state = CommandArgParseState.ReadArgValue;
						break;
					case CommandArgParseState.ReadArgValue: 
						if(Char.IsLetter(sequence.PeekChar()))
						{
							argValues.Add(sequence.ReadWord());
						}
						else if(Char.IsDigit(sequence.PeekChar()))
						{
							argValues.Add(sequence.ReadInteger());
						}
						break;
				}

				// Check for argname
				if (IsArgNameSymbol(sequence.PeekChar()) && Char.IsLetter(sequence.PeekNextChar()))
				{
					sequence.ReadChar();

					if (argName != null)
					{
						argList.Add(new ConsoleCommandArgument(argName, argValues.ToArray()));
					}

					argName = null;
					argValues.Clear();
					state = CommandArgParseState.ReadArgName;
				}

				// Moves on at least one character each pass, so characters that are neither
				// letters, digits nor symbols cannot stall the loop.
				if (prevPos == sequence.Position)
				{
					sequence.ReadChar();
				}
			}

			// Saves the last argument, since no further symbol comes to flush it.
			if (argName != null)
			{
				argList.Add(new ConsoleCommandArgument(argName, argValues.ToArray()));
			}

			return argList.ToArray();
		}

		private enum CommandArgParseState
		{
			SeekSymbol,
			ReadArgName,
			ReadArgValue
		}

		private class CharacterSequence
		{
			string			text;
			int				pos;

			public int Position
			{
				get
				{
					return pos;
				}
			}

			public char CurrChar
			{
				get
				{
					return PeekChar();
				}
			}

			public int Length
			{
				get
				{
					return text.Length;
				}
			}

			public bool IsEndOfSequence
			{
				get
				{
					return pos >= Length;
				}
			}

			// Create a sequence of characters that may parsed
			public CharacterSequence(string charString)
			{
				text = charString;
			}

			public char PeekChar()
			{
				// Past the end, both peeks return '\0', which is neither a letter, a digit nor a
				// symbol, so parsing stops cleanly.
				return IsEndOfSequence ? '\0' : text[pos];
			}

			public char PeekNextChar()
			{
				return pos + 1 < text.Length ? text[pos + 1] : '\0';
			}

			public int PeekReadType()
			{
				return 0;
			}

			// Read the next character
			public char ReadChar()
			{
				char v = PeekChar();
				++pos;
				return v;
			}

			// Eat until there is something noneempty
			public void EatWhite()
			{
				while (!IsEndOfSequence && Char.IsWhiteSpace(PeekChar()))
				{
					ReadChar();
				}
			}

			public string ReadWord()
			{
				string text = string.Empty;
				while (!IsEndOfSequence && Char.IsLetter(PeekChar()))
				{
					text += ReadChar().ToString();
				}

				return text;
			}

			public int ReadInteger()
			{
				string text = string.Empty;
				while (!IsEndOfSequence && Char.IsDigit(PeekChar()))
				{
					text += ReadChar().ToString();
				}
				return Convert.ToInt32(text);
			}

			public float ReadFloat()
			{
				string text = string.Empty;
				bool dotAlreadyAdded = false;

				while (!IsEndOfSequence)
				{
					if (Char.IsDigit(PeekChar()))
					{
						text += ReadChar().ToString();
					}
					else
					{
						if (dotAlreadyAdded || PeekChar() != '.')
						{
							break;
						}

						dotAlreadyAdded = true;
						text += ReadChar().ToString();
					}
				}

				return Convert.ToSingle(text);
			}

			public override string ToString()
			{
				return string.Format("Pos: {0} - Len {1}", Position, Length);
			}
		}

		#endregion

		#endregion


		#region Data

		private TextBox				textArea;

		private ConsoleCommands[]	allCommands;		// Internal commands
		private List<ConsoleCommandInfo> customCommands;		// Custom commands
		private Hashtable			parameters;			// Custom parameters
		private ArrayList			sortedParams;		// Same as parameters but sorted
		private IDebugConsoleObject sourceObject;		// Argument passed into constructor

		private ArrayList			commandHistory = new ArrayList();
		private int					commandHistoryIndex = -1;
		private int					offsetFromCorner = 25;

		private const string		Prompt = " > ";
		private const BindingFlags	bindingFlags =  BindingFlags.NonPublic | 
													BindingFlags.Instance | 
													BindingFlags.Public;

		private bool				textChangeInProgress;
		
		#endregion
	}
}
