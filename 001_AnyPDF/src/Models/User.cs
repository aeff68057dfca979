using System.Collections.Generic;

namespace AnyPDF.Models
{
    /// <summary>
    /// The signed-in user's record; a new account starts on the Free plan with 3 credits.
    /// </summary>
    public class User
    {
        private List<string> _freeDocuments = new List<string>();

        public string Id { get; set; }

        public string Email { get; set; }

        public SubscriptionPlan CurrentPlan { get; set; } = SubscriptionPlan.Free;

        public int TotalCredits { get; set; } = 3;

        /// <summary>
        /// Ids of the documents a credit was spent on; never null, even when a stored record has none.
        /// </summary>
        public List<string> FreeDocuments
        {
            get => _freeDocuments;
            set => _freeDocuments = value ?? new List<string>();
        }
    }
}
