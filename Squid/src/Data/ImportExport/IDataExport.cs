using System;
using System.Collections;
using System.Collections.Generic;

namespace SolvoZo.Squid.Data.ImportExport
{
	/// <summary>
	/// Callback used to signal progress
	/// </summary>
	public delegate void ImportExportCallback();

	/// <summary>
	/// Interface used to setup exports to custom formats
	/// </summary>
	public interface IDataExport
	{
		/// <summary>
		/// The progress of the export
		/// </summary>
		int Progress { get; }

		/// <summary>
		/// The status of the export
		/// </summary>
		string Status { get; }

		/// <summary>
		/// The description of the exporter to display to the user
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The format's extension
		/// </summary>
		string FileExtension { get; }

		/// <summary>
		/// An array of properties that will be used to export the file
		/// </summary>
		string[] ExportProperties { get;}

		/// <summary>
		/// Setup the exporter
		/// </summary>
		void SetupExport( IDictionary properties );

		/// <summary>
		/// Perform the export
		/// </summary>
		void DoExport( ImportExportCallback callback );
	}

	/// <summary>
	/// Interface used to setup imports to custom formats
	/// </summary>
	public interface IDataImport
	{
		/// <summary>
		/// The progress of the import
		/// </summary>
		int Progress { get; }

		/// <summary>
		/// The status of the import
		/// </summary>
		string Status { get; }

		/// <summary>
		/// The description of the importer to display to the user
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The format's extension
		/// </summary>
		string FileExtension { get; }

		/// <summary>
		/// An array of properties that will be used to import the file
		/// </summary>
		string[] ImportProperties { get;}

		/// <summary>
		/// Setup the importer
		/// </summary>
		void SetupImport( IDictionary properties );

		/// <summary>
		/// Perform the import
		/// </summary>
		void DoImport( ImportExportCallback callback );
	}
}
