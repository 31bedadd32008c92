/*
 * Immutable result of creating a project. Values can be set only during initialization.
 */
namespace LorreRel.Response
{
    public record CreateProjectResponse
    {
        public int Result { get; init; }
        public string ProjectId { get; init; }
        public bool ExpectExtendedPreparationTime { get; init; }
        public bool IsUsersFirstProject { get; init; }
    }
}
