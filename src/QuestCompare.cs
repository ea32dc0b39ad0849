/*
 * Generates random arithmetic problems and computes their answers. SetProblem builds an infix
 * string with GetExpression, sized by the GameManager's playLevel, and splits it into tokens with
 * GetStringList. ConvertInfixToPrefix turns those tokens into a colon-separated prefix string,
 * which GetStringList splits again. CalculatePrefix then evaluates the tokens into answer, and the
 * infix text is shown in txtExp. The colons only separate tokens, and GetStringList drops them as
 * unrecognised characters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class QuestCompare : MonoBehaviour
{
	public GUIText txtExp;
	public float answer;
	public GameManager manager;
	public  int maxNumber = 40;

	public string[] ops = new string[4] {"+", "-", "*", "/"};
	// Use this for initialization
	void Start ()
	{
	}

	public void SetProblem()
	{
		// The manager is looked up on every call, so it replaces any value assigned in the
		// inspector.
		manager = FindObjectOfType(typeof(GameManager)) as GameManager;

		string strExp = GetExpression(manager.playLevel);
		string prefixExp = string.Empty;

		List<string> infixList = GetStringList(strExp);
		// ConvertInfixToPrefix appends ")" to infixList, so this call changes the list.
		ConvertInfixToPrefix(infixList, out prefixExp);
        List<string> prefixList = GetStringList(prefixExp);
        answer = CalculatePrefix(prefixList);

		txtExp.text = strExp;
	}

	/// 
	/// @param nLev:number of operator, for subitizing  
	/// 
	public string GetExpression(int nLev)
	{

		int subLevel = UnityEngine.Random.Range(0, nLev);

		int a1 = 1;
		int a2 = 1;
		int opIndex = UnityEngine.Random.Range(0, 4);
		string strOp = ops[opIndex];
		string strExp = string.Empty;
		
		switch (opIndex)
		{
			case 0:
				// Unity's integer Random.Range excludes its upper bound, so with maxNumber at 40
				// both operands fall between 2 and 39.
				a1 = UnityEngine.Random.Range(2, maxNumber);
				a2 = UnityEngine.Random.Range(2, maxNumber);
				break;
			case 1:
				a2 = UnityEngine.Random.Range(2, maxNumber);
				// Drawing a1 from a2 upward keeps a1 >= a2, so the difference is never negative.
				// For example, a2 = 39 makes Range(39, 40) return 39, and the answer is 0.
				a1 = UnityEngine.Random.Range(a2, maxNumber);
				break;
			case 2:
				a1 = UnityEngine.Random.Range(2, 10);
				a2 = UnityEngine.Random.Range(2, 10);
				break;
			case 3:
				Debug.Log("cur op: " + strOp);
				a2 = UnityEngine.Random.Range(2, 10);
				// a1 is a multiple of a2, so the division comes out whole; a2 = 4 with a factor of
				// 7 gives 28 / 4 = 7.
				a1 = a2 * UnityEngine.Random.Range(1, 10);
				if (a1 > 100)
				{
					a1 = a2* UnityEngine.Random.Range(1, 10);
				}
				break;
			default:
				break;
		}	

		strExp = a1 + strOp + a2;
		string pre_op =strOp; 
		// This adds min(nLev, 2) more operators, each with an operand from 1 to 9. They are drawn
		// from the first three entries of ops, so division is never appended.
		for (int i = 2; i < Mathf.Min(nLev + 2, 4); i++)
		{
			strOp = ops[UnityEngine.Random.Range(0, 3)];
			int operand = UnityEngine.Random.Range(1, 10);
			if (pre_op != strOp)
			{
				// Wrapping the expression built so far whenever the operator changes makes it
				// evaluate left to right. For example, "12+5" followed by "*3" becomes "(12+5)*3"
				// = 51, not 27.
				strExp = "(" + strExp + ")";
			}
			strExp = strExp + strOp + operand;
			pre_op = strOp;

		}
		
		Debug.Log(strExp);
		return strExp;
	}
	
	
	public float CalculatePrefix(List<string> prefixList)
	{
		float fVal = 0;

		// Scanning from the right finds an operator whose next two tokens are already operands.
		// For example, ["*","+","3","4","2"] reduces "+" first to give ["*","7","2"], and then
		// gives 14.
		for (int i = (prefixList.Count - 1); i >= 0; i--)
		{
				if ((prefixList[i].Length == 1) &&
				    (IsOperator(prefixList[i][0])))
				{
					fVal =  CalcOperands(prefixList[i][0], prefixList[i + 1], prefixList[i + 2]);
		
		
					prefixList.RemoveRange(i,3);
					prefixList.Insert(i, fVal.ToString());
					// After the three tokens are replaced by their result, the scan restarts from
					// the end of the shorter list.
					i = prefixList.Count - 1;

				}
		}
		return float.Parse(prefixList[0]);
	}
	
	/// <summary>
	/// 计算自己算式；
	/// </summary>
	public float CalcOperands(char op, string operand1, string operand2)
	{
		switch (op)
		{
			case '+':
				return float.Parse(operand1) + float.Parse(operand2);
			case '-':
				return float.Parse(operand1) - float.Parse(operand2);
			case '*':
				return float.Parse(operand1) * float.Parse(operand2);
			case '/':
				return float.Parse(operand1) / float.Parse(operand2);
		}
		// Any character other than the four operators yields 0.
		return 0;
	}

	public List<string> GetStringList(string strExp)
	{
		List<string> strList = new List<string>();
		int num = 0;
		string strNumber = string.Empty;
				while (num < strExp.Length)
				{
						if (num >= strExp.Length)
						{
								break;
						}

						// Characters other than digits, '.', operators and parentheses are
						// skipped, including the ':' separators produced by ConvertInfixToPrefix.
						if ((!char.IsDigit(strExp[num])) && (!IsOperator(strExp[num])) &&
						    (strExp[num] != '.') && (strExp[num] != '(') && (strExp[num] != ')'))
						{
								// 非法字符
								num++;
								continue;
						}

						// 运算符，左括号， 右括号都记录为一项; 数字则以连续的措施记录为一项；
						if (IsOperator(strExp[num]) || (strExp[num] == '(') || (strExp[num] == ')'))
						{
								strList.Add(strExp[num].ToString());
								num++;
						}
						else
						{
								// Consecutive digits and dots form one token, so "12.5" stays a
								// single item.
								while (char.IsDigit(strExp[num]) || (strExp[num] == '.'))
								{
										strNumber += strExp[num];
										num++;

										if (num >= strExp.Length)
										{
												break;
										}
								}
								strList.Add(strNumber);
								strNumber = string.Empty;
						}
				}
				return strList;
	}
	/// <summary>
	/// 将非前缀表达式转换为前缀表达式
	/// </summary>
	public void ConvertInfixToPrefix(List<string> infixExpression, out string prefixExpression)
	{
		Stack<char> operatorStack = new Stack<char>();
		Stack<string> operandStack = new Stack<string>();
		// This sentinel '(' and the ")" appended below enclose the whole expression, so the final
		// ')' pops every remaining operator.
		operatorStack.Push('(');
		infixExpression.Add(")");
		foreach (string expElement in infixExpression)
		{
			// Addd element to stack or do prefix-expression construct depending on expression element                
			char element = expElement[0];
			if (element == '(')
			{
				operatorStack.Push(element);
			}
			else if (element == ')')
			{
				char popedOperator = operatorStack.Pop();
				while (popedOperator != '(')
				{
					operandStack.Push(PrefixExpressionBuilder(operandStack, popedOperator));
					popedOperator = operatorStack.Pop();
				}
			}
			else if (IsOperator(element))
			{
				char popedOperator = operatorStack.Pop();
				// Stacked operators of the same or higher precedence are combined first, which
				// gives left associativity; a '(' on the stack stops the popping.
				bool repeatCheck = CheckSameOrHighPrecedence(popedOperator, element);
				while (repeatCheck)
				{
					operandStack.Push(PrefixExpressionBuilder(operandStack, popedOperator));
					popedOperator = operatorStack.Pop();
					repeatCheck = CheckSameOrHighPrecedence(popedOperator, element);
				}
				operatorStack.Push(popedOperator);
				operatorStack.Push(element);
			}
			else
			{
				operandStack.Push(expElement);
			}
		}
		// For example, "3+4" ends here as "+:3:4:".
		prefixExpression = operandStack.Pop();
	}
	/// <summary>
	/// Construct a valid infix expression
	/// </summary>
	private static void ValidateInfixExpression(ref string expression)
	{
		expression = expression.Replace(" ", string.Empty);
	}

	private static bool IsOperator(char character)
	{
		if (character == '+' || character == '-' ||
		    character == '*' || character == '/')
		{
			return true;
		}
		return false;
	}

	private static bool IsOperand(string strOperand)
	{
		// An empty string passes as an operand, because the loop never runs.
		for (int i = 0; i < strOperand.Length; i++)
		{
			if (char.IsDigit(strOperand[i]) ||
			    strOperand[i] == '.')
			{                    
				continue;
			}
			return false;
		}
		return true;
	}
	/// <summary>
	/// Checking precedence of the expression elements
	/// </summary>
	private static bool CheckSameOrHighPrecedence(char elementToTest, char checkAgainst)
	{
		// Returns true when elementToTest binds at least as tightly as checkAgainst. That holds
		// for '*' and '/' in every case, for '+' and '-' only against '+' or '-', and never for
		// '('.
		bool result = false;
		switch (elementToTest)
		{
		case '*':
		case '/':
			result = true;
			break;
		case '+':
		case '-':
			if (checkAgainst == '+' || checkAgainst == '-')
			{
				result = true;
			}
			break;
		default:
			result = false;
			break;
		}
		return result;
	}

	private static string PrefixExpressionBuilder(Stack<string> operandStack, char operatorChar)
	{
		// The right operand is on top, so it is popped first. Each part ends with ':', so for
		// example '*' over "+:3:4:" and "2" gives "*:+:3:4::2:".
		string lastOperand = operandStack.Pop();            
		string firstOperand = operandStack.Pop();
		return string.Format("{0}{1}{2}", operatorChar + ":", firstOperand + ":", lastOperand + ":");
	}   
}
