/*
 * Collects "key" : "value" pairs separated by commas and wraps them in braces on ToString,
 * producing JSON-like text. Append quotes and escapes each value, while WithOutDDaAppend writes it
 * verbatim. Property names are never escaped.
 */
using UnityEngine;
using System;

/// <summary>
/// 클라이언트간 데이터 교환시 데이터 구조체(Map or Table)에 대한 스트링형 포맷을 제공하는 클래스이다.
/// </summary>
public class ToStringBuilder {

    /** <S EN> @Field stringBuilder </S> */ 
    private System.Text.StringBuilder stringBuilder;


    /** <S EN> @Constructors </S> */
    public ToStringBuilder() {
        stringBuilder = new System.Text.StringBuilder();
    }



    /**
     * <S EN> @Method Name : append </S>

     * <S EN> @Description	: 데이터 구조체로 부터 String 과 Object 형 변수를 모두 Table 형으로
     * 			  변환하는데 있어 필요한 스트링 형식으로 변환한다.
     * 			  사람이 쉽게 읽을 수 있도록 하기 위해 코드상의 변수명과 동일한 property
     * 			  를 string 기반으로 쌍으로 입력해 주면, "property" : "value" 와 같은 형태로 변환한다. </S>
     * 
     * @param property - 변환되는 변수의 코드 property이다.
     * @param value - 변환되는 스트링 형의 copy이다.
     * @return ToStringBuilder
     */ 
    public ToStringBuilder Append(string property, object value) {
        string DOUBLE_QUOTATION_MARK = "\"";
        // Backslashes are doubled before quotes are escaped, so the backslash added for a quote is
        // not doubled again; for example, a"b becomes a\"b. A null value converts to an empty
        // string.
        string text = Convert.ToString(value).Replace("\\", "\\\\").Replace(DOUBLE_QUOTATION_MARK, "\\" + DOUBLE_QUOTATION_MARK);
        // The comma separator is added only from the second pair on.
        if (stringBuilder.Length < 1) {
            stringBuilder.Append(DOUBLE_QUOTATION_MARK + property + DOUBLE_QUOTATION_MARK + " : " + DOUBLE_QUOTATION_MARK + text + DOUBLE_QUOTATION_MARK);
        } else {
            stringBuilder.Append(", " +DOUBLE_QUOTATION_MARK + property + DOUBLE_QUOTATION_MARK + " : " + DOUBLE_QUOTATION_MARK + text + DOUBLE_QUOTATION_MARK);
        }

        return this;
    }
	public ToStringBuilder WithOutDDaAppend(string property, object value) {
		string DOUBLE_QUOTATION_MARK = "\"";
		if (stringBuilder.Length < 1) {
			// The value goes in with no quotes or escaping, so JSON text such as {"x":1} stays a
			// nested object, and anything else must already be valid JSON for the result to parse.
			stringBuilder.Append(DOUBLE_QUOTATION_MARK + property + DOUBLE_QUOTATION_MARK + " : " + value);
		} else {
			stringBuilder.Append(", " +DOUBLE_QUOTATION_MARK + property + DOUBLE_QUOTATION_MARK + " : " + value);

		}
		
		return this;
	}

    /**
     * <S EN> @Method Name : toString. </S>
     * <S EN> @Description	: ToStringBuilder의 Append()를 통해 생성된 스트링을 변환한다. </S>
     * 
     * @return	:String
     */ 
    public override string ToString() {
        // With no pairs appended, this returns {}.
        return "{" + stringBuilder.ToString() + "}";
    }
}
