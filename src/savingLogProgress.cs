namespace AllaVio
{
    /// <summary>
    /// A row of the dialog's log list: one copied folder and its counts.
    /// </summary>
    public class savingLogProgress
    {
        public string mailbox_name { get; set; }

        public string folder_path { get; set; }

        public int loaded_message_count { get; set; }

        public int saved_message_count { get; set; }
    }
}
