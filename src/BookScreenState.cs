/// <summary>
/// Book screen state that equals only another BookScreenState passing the base comparison; null and
/// other state types never match.
/// </summary>
public class BookScreenState : ScreenState {
    public BookScreenState(int data) : base(data) {

    }

    public override bool Equals(ScreenState other) {
        if (other == null) {
            return false;
        }

        BookScreenState o = other as BookScreenState;

        if (o == null) {
            return false;
        }

        return base.Equals(o);
    }
}
