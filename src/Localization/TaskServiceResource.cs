/*
 * Declares an empty class with no members in the localization namespace.
 */
namespace Pelmenia.Dash.TaskService.Localization;

public class TaskServiceResource;
