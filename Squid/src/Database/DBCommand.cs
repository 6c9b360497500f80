using System;
using System.Collections;

namespace SolvoZo.Squid.Database
{
	/// <summary>
	/// A database command with its named parameters.
	/// </summary>
	[Serializable]
	public class DBCommand
	{
		/// <summary>
		/// Create a new database command
		/// </summary>
		public DBCommand()
		{
			commandText = "";
			// Starts with an empty table so AddParameter can be called straight away; replacing it
			// through Parameters with null would make AddParameter throw.
			parameters = new Hashtable();
		}

		/// <summary>
		/// Create a new database command with a command string
		/// </summary>
		/// <param name="commandText">Command text to be executed by th SQL interface</param>
		public DBCommand(string commandText)
			: this()
		{
			// Runs after this() so the table exists before the text is set.
			this.CommandText = commandText;
		}

		#region Member variables
		private string commandText;
		private Hashtable parameters;

		#endregion

		#region Properties
		/// <summary>
		/// Text of the command to be sent to the database engine
		/// </summary>
		public string CommandText
		{
			get { return commandText; }
			set { commandText = value; }
		}

		/// <summary>
		/// Parameters for the database command, keyed by parameter name
		/// </summary>
		public Hashtable Parameters
		{
			get { return this.parameters; }
			set { parameters = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Add a parameter to the database command
		/// </summary>
		/// <param name="parameterName">Name of the parameter</param>
		/// <param name="value">Value to be substituted for the parameters place holder in the command text</param>
		public void AddParameter(string parameterName, object value)
		{
			try
			{
				// Hashtable.Add throws ArgumentException on a duplicate key, so a repeated name
				// keeps its first value and the later one is dropped without notice.
				parameters.Add(parameterName, value);
			}
			catch(ArgumentException)
			{
				//Will happen if the parameter already exists
			}
		}

		#endregion
	}
}
