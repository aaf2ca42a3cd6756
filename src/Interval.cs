/*
 * Holds a numbered period that runs from a Begin date to an End date.
 */
using System;

namespace obbevan {
  public class Interval {
    public Interval(int number, DateTime begin, DateTime end) {
      Number = number;
      Begin = begin;
      End = end;
    }

    public int Number { get; set; }

    public DateTime Begin { get; set; }

    public DateTime End { get; set; }
  }
}
