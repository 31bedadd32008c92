/*
 * An OAuth 2.0 token response; the snake_case names match its JSON fields, and expires_in is in
 * seconds.
 */
#nullable enable
namespace LorreRel.RWSModels
{
    public class RWSGetTokenResponse
    {    
        public string? access_token { get; set; }

        public string? token_type { get; set; }

        public int expires_in { get; set; }

        public string? refresh_token { get; set; }
    }
}
