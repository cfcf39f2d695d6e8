/*
 * Holds a success message and an error message as two independent strings.
 */
using Newtonsoft.Json;

public class ErrorMessage
    {
        public string successmessage { get; set; }
        public string errormessage { get; set; }
    }
