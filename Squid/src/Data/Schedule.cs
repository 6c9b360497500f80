using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SolvoZo.Squid.Database;
using SolvoZo.Squid.Extra;
using SolvoZo.Squid.Languages;

namespace SolvoZo.Squid.Data {

  /// <summary>
  /// Stores information about scheduled searches and downloads
  /// </summary>
  class Schedule {

    /// <summary>
    /// Plain data holder for one scheduled task; no field is validated when set.
    /// </summary>
    private int id;
    private string name;
    private ScheduleType type;

    private DateTime time;
    private ScheduleTimeType schedule;
    /// <summary>
    /// The day flags are shown only for Daily schedules; Monthly uses the day of Time, and OnceOnly
    /// uses the full Time.
    /// </summary>
    private bool monday;
    private bool tuesday;
    private bool wednesday;
    private bool thursday;
    private bool friday;
    private bool saturday;
    private bool sunday;
    private bool email;
    private bool results;
    private string runProgram;
    private List<ScheduleItem> items;
    /// <summary>
    /// Only stored here; nothing in this class reads it.
    /// </summary>
    private bool locked;

    public bool Locked {
      get { return this.locked; }
      set { this.locked = value; }
    }

    public int Id {
      get { return this.id; }
      set { this.id = value; }
    }

    /// <summary>
    /// Gets or sets the name of the scheduled task
    /// </summary>
    public string Name {
      get { return this.name; }
      set { this.name = value; }
    }

    /// <summary>
    /// Gets or sets the type of the scheduled operation
    /// </summary>
    public ScheduleType Type {
      get { return this.type; }
      set { this.type = value; }
    }

    /// <summary>
    /// Gets or sets the date and time of the scheduled operation
    /// </summary>
    public DateTime Time {
      get { return this.time; }
      set { this.time = value; }
    }

    /// <summary>
    /// Gets or sets the frequency of the scheduled operation
    /// </summary>
    public ScheduleTimeType ScheduleTime {
      get { return this.schedule; }
      set { this.schedule = value; }
    }

    /// <summary>
    /// Gets or sets if the operation should run on monday
    /// </summary>
    public bool Monday {
      get { return this.monday; }
      set { this.monday = value; }
    }

    /// <summary>
    /// Gets or sets if the operation should run on tuesday
    /// </summary>
    public bool Tuesday {
      get { return this.tuesday; }
      set { this.tuesday = value; }
    }

    /// <summary>
    /// Gets or sets if the operation should run on wednesday
    /// </summary>
    public bool Wednesday {
      get { return this.wednesday; }
      set { this.wednesday = value; }
    }

    /// <summary>
    /// Gets or sets if the operation should run on thursday
    /// </summary>
    public bool Thursday {
      get { return this.thursday; }
      set { this.thursday = value; }
    }

    /// <summary>
    /// Gets or sets if the operation should run on friday
    /// </summary>
    public bool Friday {
      get { return this.friday; }
      set { this.friday = value; }
    }

    /// <summary>
    /// Gets or sets if the operation should run on saturday
    /// </summary>
    public bool Saturday {
      get { return this.saturday; }
      set { this.saturday = value; }
    }

    /// <summary>
    /// Gets or sets if the operation should run on sunday
    /// </summary>
    public bool Sunday {
      get { return this.sunday; }
      set { this.sunday = value; }
    }

    /// <summary>
    /// Gets or sets if results of schedule should be emailed (where possible)
    /// </summary>
    public bool Email {
      get { return this.email; }
      set { this.email = value; }
    }

    /// <summary>
    /// Gets or sets if results of schedule should be included (where possible)
    /// </summary>
    public bool Results {
      get { return this.results; }
      set { this.results = value; }
    }

    /// <summary>
    /// Gets or sets the program to run after this scheduled task executes
    /// </summary>
    public string RunProgram {
      get { return this.runProgram; }
      set { this.runProgram = value; }
    }

    /// <summary>
    /// Gets or sets the items to perform the operation on
    /// </summary>
    public List<ScheduleItem> Items {
      get { return this.items; }
      set { this.items = value; }
    }

    /// <summary>
    /// Constructor, creates a new instance of the schedule class
    /// </summary>
    /// <param name="name">The name of the schedule</param>
    /// <param name="time">The time the schedule should run on</param>
    public Schedule(string name, DateTime time) {
      // Defaults make a new schedule a daily download on all seven days with no items.
      this.items = new List<ScheduleItem>();
      this.name = name;
      this.time = time;
      this.schedule = ScheduleTimeType.Daily;
      this.type = ScheduleType.Download;
      this.monday = true;
      this.tuesday = true;
      this.wednesday = true;
      this.thursday = true;
      this.friday = true;
      this.saturday = true;
      this.sunday = true;
    }

    /// <summary>
    /// Returns a string representation of the schedules time info.
    /// </summary>
    /// <returns>A string that describes when the task will run.</returns>
    public string DisplayTime() {
      // Day names follow the current culture. Each chosen day is followed by a comma, so Monday
      // and Tuesday at 9:00 give "Daily Mo,Tu, 9:00" in en-US.
      StringBuilder output = new StringBuilder();
      switch (schedule) {
      case ScheduleTimeType.Daily:
        output.Append(Language.Daily);
        output.Append(' ');

        DateTimeFormatInfo dt = DateTimeFormatInfo.CurrentInfo;
        if (monday) {
          output.Append(dt.GetShortestDayName(DayOfWeek.Monday));
          output.Append(',');
        }
        if (tuesday) {
          output.Append(dt.GetShortestDayName(DayOfWeek.Tuesday));
          output.Append(',');
        }
        if (wednesday) {
          output.Append(dt.GetShortestDayName(DayOfWeek.Wednesday));
          output.Append(',');
        }
        if (thursday) {
          output.Append(dt.GetShortestDayName(DayOfWeek.Thursday));
          output.Append(',');
        }
        if (friday) {
          output.Append(dt.GetShortestDayName(DayOfWeek.Friday));
          output.Append(',');
        }
        if (saturday) {
          output.Append(dt.GetShortestDayName(DayOfWeek.Saturday));
          output.Append(',');
        }
        if (sunday) {
          output.Append(dt.GetShortestDayName(DayOfWeek.Sunday));
          output.Append(',');
        }

        output.Append(' ');
        output.Append(time.ToShortTimeString());
        break;

      case ScheduleTimeType.Monthly:
        output.Append(Language.Monthly);
        output.Append(' ');
        // Only the day of the month is shown, e.g. a Time of the 15th at 8:30 gives "Monthly 15
        // 8:30".
        output.Append(time.Day);
        output.Append(' ');
        output.Append(time.ToShortTimeString());
        break;

      case ScheduleTimeType.OnceOnly:
        output.Append(Language.OnceOnly);
        output.Append(' ');
        // The full date and time is shown in the current culture's default format.
        output.Append(time.ToString());
        break;
      }

      return output.ToString();
    }

    /// <summary>
    /// Returns a string representation of the schedule details
    /// </summary>
    /// <param name="core">The core</param>
    /// <returns>A string representation of the details of this schedule</returns>
    public string DisplayDetails(Core core) {
      string result = "";

      switch (type) {
      case ScheduleType.Download:
        // With no items the result is empty; with more than one download item a generic label
        // replaces individual instrument names.
        if (items.Count == 1) {
          result += core.GetInstrumentName(items[0].Instrument);
        } else if (items.Count > 1) {
          result += Language.MultipleInstruments;
        }
        break;

      case ScheduleType.Import:
        if (items.Count == 1) {
          // Imports and exports show a type only when there is exactly one item; with zero or
          // several items the result is empty.
          result += items[0].ImportExportType;
        }
        break;

      case ScheduleType.Export:
        if (items.Count == 1) {
          result += items[0].ImportExportType;
        }
        break;
      }

      return result;
    }
  }
}
