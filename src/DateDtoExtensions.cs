/*
 * Converts a date transfer object into a DateOnly calendar date.
 */
using System;

namespace Pelmenia.Dash.TaskService;

public static class DateDtoExtensions
{
    public static DateOnly ToDateOnly(this DateDto dateDto)
    {
        if (dateDto == null)
            throw new ArgumentNullException(nameof(dateDto));
        
        // A combination that is not a real date, such as month 2 and day 30, makes the DateOnly
        // constructor throw.
        return new DateOnly(dateDto.Year, dateDto.Month, dateDto.Day);
    }
}
